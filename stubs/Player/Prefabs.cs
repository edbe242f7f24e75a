/*
 * Part of the stand-in for the Unity player: the assets that Resources.Load finds beyond the
 * Resources folder. Prefabs are built on request from a small table of names, with blank art:
 * prefabs/<Vehicle>[Right], prefabs/trailer[Right], prefabs/objects/<name>,
 * prefabs/features/<name>, prefabs/terrain/<name>, prefabs/decor/<name>; blank sprites, materials,
 * animator controllers and fonts for the other paths the game loads.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static Player.Builder;

namespace Player {

    public static class Prefabs {
        private static readonly Dictionary<string, UnityEngine.Object> cache = new Dictionary<string, UnityEngine.Object>();

        private static readonly Dictionary<string, (Type type, BaseObject.ObjectType objectType, string tag)> objects =
            new Dictionary<string, (Type, BaseObject.ObjectType, string)> {
                { "box", (typeof(BaseObject), BaseObject.ObjectType.TYPE_BOX, "obj") },
                { "pallet", (typeof(BaseObject), BaseObject.ObjectType.TYPE_PALLETE, "obj") },
                { "container", (typeof(BaseObject), BaseObject.ObjectType.TYPE_CONTAINER_SMALL, "obj") },
                { "wood", (typeof(BaseObject), BaseObject.ObjectType.TYPE_WOOD, "obj") },
                { "stone", (typeof(BaseObject), BaseObject.ObjectType.TYPE_STONE, "obj") },
                { "bag", (typeof(BaseObject), BaseObject.ObjectType.TYPE_NONE, "obj") },
                { "bin", (typeof(Bin), BaseObject.ObjectType.TYPE_BIN, "obj") },
                { "tnt", (typeof(Explosives), BaseObject.ObjectType.TYPE_TNT_BOX, "tnt") },
                { "barrel", (typeof(Explosives), BaseObject.ObjectType.TYPE_EXPLOSIVE_BARREL, "obj") },
                { "oil", (typeof(OilBarrel), BaseObject.ObjectType.TYPE_OIL_BARREL, "obj") },
                { "car1", (typeof(CarWreck), BaseObject.ObjectType.TYPE_NONE, "obj") },
            };

        public static UnityEngine.Object Load(string path) {
            if (!cache.TryGetValue(path, out UnityEngine.Object asset)) {
                asset = make(path);
                cache[path] = asset;
            }
            return asset;
        }

        private static UnityEngine.Object make(string path) {
            string[] parts = path.Split('/');
            string last = parts[parts.Length - 1];
            switch (parts[0]) {
                case "prefabs": return Engine.BuildPrefab(() => prefab(parts));
                // Every sprite under gfx comes out 12.8 by 7.2 units with blank art, whatever the
                // path. In Unity each imported image has its own size and pixels.
                case "gfx": return new Sprite(path, 12.8f, 7.2f);
                case "materials": return new Material(last);
                case "animations": return new RuntimeAnimatorController(last);
                case "fonts": return new TextMeshProFont(last);
            }
            return null;
        }

        private static GameObject prefab(string[] parts) {
            if (parts.Length == 2) {
                return parts[1] == "trailer" || parts[1] == "trailerRight" ? trailer(parts[1]) : vehicle(parts[1]);
            }
            string name = parts[2];
            switch (parts[1]) {
                case "objects": return name == "brick" ? brick() : name == "tarmac" ? tarmac() : baseObject(name);
                case "features": return feature(name);
                case "terrain": return terrain(name);
                case "decor": return name == "tree" || name == "bush" || name == "house" ? decor(name) : null;
            }
            return null;
        }

        // The vehicle script sits on the root's first child, named after its class.
        private static GameObject vehicle(string name) {
            string className = name.EndsWith("Right") ? name.Substring(0, name.Length - 5) : name;
            Type type = typeof(BaseVehicle).Assembly.GetType(className);
            if (type == null || !typeof(BaseVehicle).IsAssignableFrom(type)) {
                return null;
            }
            GameObject root = Make(name);
            GameObject body = Make(className, root.transform);
            Sprite(body, 2.4f, 1.2f);
            Box(body, 2.4f, 1.2f);
            body.AddComponent<Rigidbody2D>();
            BaseVehicle vehicle = (BaseVehicle)Add(body, type);
            Fill(vehicle, root);

            // A rope hangs a hook (or the wrecking ball) on the joint's connected body; a hook
            // trigger sits on that hook.
            HookTrigger hookTrigger = body.GetComponentInChildren<HookTrigger>();
            DistanceJoint2D rope = type.GetField("distanceJoint")?.GetValue(vehicle) as DistanceJoint2D;
            if (hookTrigger != null || rope != null) {
                GameObject hook = Make(hookTrigger != null ? "hook" : "ball", body.transform, 1.5f, -1);
                Sprite(hook, 0.5f, 0.5f);
                hook.AddComponent<CircleCollider2D>().radius = 0.25f;
                Rigidbody2D hookBody = hook.AddComponent<Rigidbody2D>();
                if (hookTrigger != null) {
                    hookTrigger.transform.parent = hook.transform;
                    hookTrigger.transform.localPosition = new Vector3(0, -0.3f, 0);
                } else {
                    hook.tag = "ball";
                }
                if (rope != null) {
                    rope.connectedBody = hookBody;
                    rope.distance = 1.5f;
                }
            }
            if (vehicle is HydraulicBraker) {
                Box(Make("drill", body.transform, 1.8f, -0.6f), 0.3f, 0.6f).gameObject.tag = "drill";
            }
            if (vehicle is Roller roller) {
                roller.rollerBody.gameObject.tag = "roll";
            }
            return root;
        }

        private static GameObject trailer(string name) {
            GameObject root = Make(name);
            root.tag = "trailer";
            Sprite(root, 3, 1);
            Box(root, 3, 1);
            root.AddComponent<Rigidbody2D>();
            Fill(root.AddComponent<BaseTrailer>(), root);
            return root;
        }

        private static GameObject baseObject(string name) {
            if (!objects.TryGetValue(name, out var kind)) {
                return null;
            }
            GameObject root = Make(name);
            root.tag = kind.tag;
            Sprite(root);
            Box(root);
            root.AddComponent<Rigidbody2D>();
            BaseObject o = (BaseObject)Add(root, kind.type);
            o.objectType = kind.objectType;
            o.statusWidth = 1;
            o.statusHeight = 1;
            Fill(o, root);
            if (o is DamageableObject d) {
                Sprite(d.healthBar.gameObject, 1, 0.2f);
                d.healthBar.transform.localPosition = new Vector3(0, 0.8f, 0);
                d.healthBar.transform.localScale = new Vector3(0.5f, 1, 1);
            }
            return root;
        }

        private static GameObject brick() {
            GameObject root = Make("brick");
            Sprite(root, 1, 0.5f);
            Box(root, 1, 0.5f);
            Fill(root.AddComponent<Brick>(), root);
            return root;
        }

        private static GameObject tarmac() {
            GameObject root = Make("tarmac");
            Sprite(root, 1, 0.4f);
            root.AddComponent<PolygonCollider2D>();
            root.AddComponent<Rigidbody2D>();
            Fill(root.AddComponent<TarmacRock>(), root);
            return root;
        }

        private static GameObject feature(string name) {
            GameObject root = Make(name);
            switch (name) {
                case "tip":
                case "wall":
                    Sprite(root, name == "wall" ? 0.3f : 1, name == "wall" ? 2 : 1);
                    Box(root, name == "wall" ? 0.3f : 1, name == "wall" ? 2 : 1);
                    break;
                case "cement":
                    Sprite(root, 2, 0.5f);
                    CementSensor cement = Make("cementSensor", root.transform).AddComponent<CementSensor>();
                    Box(cement.gameObject, 2, 0.5f);
                    cement.parentTransform = root.transform;
                    break;
                case "hole":
                    Sprite(root);
                    Box(root);
                    Fill(root.AddComponent<HoleFillSensor>(), root);
                    break;
                case "platformHorizontal":
                case "platformVertical":
                    Sprite(root, 2, 0.3f);
                    Box(root, 2, 0.3f);
                    Add(root, name == "platformHorizontal" ? typeof(PlatformHorizontal) : typeof(PlatformVertical));
                    break;
                case "gate":
                case "gate2":
                    Box(Make("door1", root.transform), 0.3f, 2).gameObject.AddComponent<SpriteRenderer>();
                    Box(Make("door2", root.transform), 0.3f, 2).gameObject.AddComponent<SpriteRenderer>();
                    break;
                case "bridgePart1":
                case "bridgePart2":
                case "bridgePart3":
                    Sprite(root, 2, 0.4f);
                    Box(root, 2, 0.4f);
                    root.AddComponent<Rigidbody2D>();
                    Fill(root.AddComponent<Bridge>(), root);
                    break;
                case "fire":
                    GameObject sensor = Make("fireSensor", root.transform);
                    sensor.tag = "fire";
                    Box(sensor, 1, 1.5f);
                    FireSensor fire = sensor.AddComponent<FireSensor>();
                    Fill(fire, root);
                    Fill(fire.fireParticleSystem.gameObject.AddComponent<FireParticle>(), root);
                    Fill(fire.smokeParticleSystem.gameObject.AddComponent<SmokeParticle>(), root);
                    break;
                case "rotor1":
                    Sprite(root, 2, 0.2f);
                    Box(root, 2, 0.2f);
                    root.AddComponent<Rotor>().hub = root.transform;
                    break;
                case "rotor2":
                    GameObject mainHub = Make("mainHub", root.transform);
                    Sprite(mainHub, 2, 0.2f);
                    Box(mainHub, 2, 0.2f);
                    Box(Make("buttonHub", root.transform), 0.5f, 0.5f).gameObject.AddComponent<SpriteRenderer>();
                    root.AddComponent<Rotor>().hub = mainHub.transform;
                    break;
                default:
                    return null;
            }
            return root;
        }

        private static GameObject terrain(string name) {
            if (name != "ground" && name != "ground2") {
                return null;
            }
            GameObject root = Make(name);
            Ferr2D_Path path = root.AddComponent<Ferr2D_Path>();
            path.pathVerts.Add(new Vector2(0, 0));
            path.pathVerts.Add(new Vector2(10, 0));
            Ferr2DT_PathTerrain terrain = root.AddComponent<Ferr2DT_PathTerrain>();
            terrain.directionOverrides.Add(Ferr2DT_TerrainDirection.Top);
            terrain.directionOverrides.Add(Ferr2DT_TerrainDirection.Top);
            return root;
        }

        private static GameObject decor(string name) {
            GameObject root = Make(name);
            Sprite(root, 1.5f, 2);
            return root;
        }
    }
}
