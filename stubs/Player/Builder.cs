/*
 * Part of the stand-in for the Unity player: helpers that build objects as the editor's scenes and
 * prefabs would hold them, with blank art. Fill gives a script every public reference field it
 * still lacks, but those hidden from the inspector: the object's own component of that type, an
 * existing script of that type in the prefab, or a new child named after the field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

namespace Player {

    public static class Builder {
        private static readonly MethodInfo addComponent = typeof(GameObject).GetMethod("AddComponent");

        public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
            GameObject g = new GameObject(name);
            if (parent != null) {
                g.transform.parent = parent;
                g.transform.localPosition = new Vector3(x, y, z);
            } else {
                g.transform.position = new Vector3(x, y, z);
            }
            return g;
        }

        public static Component Add(GameObject g, Type type) {
            return (Component)addComponent.MakeGenericMethod(type).Invoke(g, null);
        }

        public static SpriteRenderer Sprite(GameObject g, float width = 1, float height = 1) {
            SpriteRenderer r = g.AddComponent<SpriteRenderer>();
            // Unity's Sprite has no public constructor and is built with Sprite.Create from a
            // texture; this stub makes a blank sprite from just a name and a size.
            r.sprite = new Sprite(g.name, width, height);
            return r;
        }

        public static BoxCollider2D Box(GameObject g, float width = 1, float height = 1) {
            BoxCollider2D c = g.AddComponent<BoxCollider2D>();
            c.size = new Vector2(width, height);
            return c;
        }

        // A tappable button: blank sprite and a collider of the same size.
        public static GameObject Button(string name, Transform parent, float x, float y, float width = 1, float height = 0.6f) {
            GameObject g = Make(name, parent, x, y);
            Sprite(g, width, height);
            Box(g, width, height);
            return g;
        }

        public static TextMeshPro Text(string name, Transform parent, float x = 0, float y = 0) {
            return Make(name, parent, x, y).AddComponent<TextMeshPro>();
        }

        public static AudioSource Audio(string name, Transform parent) {
            AudioSource a = Make(name, parent).AddComponent<AudioSource>();
            // Unity's AudioClip has no public constructor either and is made with AudioClip.Create
            // from sample data; this stub's clip holds only a name.
            a.clip = new AudioClip(name);
            a.playOnAwake = false;
            return a;
        }

        public static void Fill(Component script, GameObject prefabRoot) {
            var types = new List<Type>();
            for (Type t = script.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
                types.Insert(0, t);
            }
            var used = new HashSet<Component>();
            foreach (Type t in types) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
                    // Fields hidden from the inspector are never set in a prefab.
                    if (f.IsDefined(typeof(HideInInspector), false)) {
                        continue;
                    }
                    if (f.GetValue(script) is UnityEngine.Object o && o != null) {
                        if (o is Component c) {
                            used.Add(c);
                        }
                        continue;
                    }
                    object value = make(f, script, prefabRoot, used);
                    if (value != null) {
                        f.SetValue(script, value);
                    }
                }
            }
        }

        private static object make(FieldInfo f, Component script, GameObject root, HashSet<Component> used) {
            Type type = f.FieldType;
            Transform parent = script.transform;
            if (type == typeof(Sprite)) {
                return new Sprite(f.Name, 1, 1);
            }
            if (type == typeof(AudioClip)) {
                return new AudioClip(f.Name);
            }
            if (type == typeof(Transform)) {
                return Make(f.Name, parent).transform;
            }
            if (type == typeof(GameObject)) {
                GameObject g = Make(f.Name, parent);
                Sprite(g);
                g.SetActive(f.Name != "explosion" && f.Name != "brickAnimation");
                return g;
            }
            if (!typeof(Component).IsAssignableFrom(type)) {
                return null;
            }
            if (type.Assembly != typeof(GameObject).Assembly) {
                Component existing = findIn(root, type);
                if (existing != null) {
                    return existing;
                }
            } else {
                Component own = script.gameObject.GetComponent(type);
                if (own != null && !used.Contains(own)) {
                    used.Add(own);
                    return own;
                }
            }
            if (type == typeof(AudioSource)) {
                return Audio(f.Name, parent);
            }
            GameObject child = Make(f.Name, parent);
            if (type == typeof(SpriteRenderer)) {
                return Sprite(child);
            }
            Component made = Add(child, type);
            used.Add(made);
            if (made is Joint2D) {
                child.AddComponent<Rigidbody2D>();
            }
            if (made is MonoBehaviour && type.Assembly != typeof(GameObject).Assembly) {
                Box(child);
                Fill(made, root);
            }
            return made;
        }

        private static Component findIn(GameObject g, Type type) {
            Component c = g.GetComponent(type);
            if (c != null) {
                return c;
            }
            foreach (Transform child in g.transform) {
                c = findIn(child.gameObject, type);
                if (c != null) {
                    return c;
                }
            }
            return null;
        }
    }
}
