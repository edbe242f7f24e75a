/*
 * The stand-in for the Unity player: it starts a scene, steps frames (1/60 s each) and turns typed
 * commands into touches, the back key and the physics events the engine would deliver, and
 * prints the scene as a person would see and hear it. Program.cs reads the commands; the tests
 * call these methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace Player {

    public class Host {
        private readonly Dictionary<string, int> held = new Dictionary<string, int>();
        private readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();

        // A fresh engine whose PlayerPrefs and temp.xml live in dataPath.
        public Host(string dataPath) {
            Engine.Reset(dataPath);
            Engine.assets = Prefabs.Load;
            GameManager.getInstance = null;
            IAPManager.Instance = null;
            Scenes.Register();
        }

        public void Start(int scene) {
            Engine.LoadScene(scene);
            Engine.Frame();
        }

        public bool quit { get { return Engine.quitRequested; } }

        // Runs one command line and returns what it prints.
        public string Run(string line) {
            // A comment starts with a word that starts with '#' ("box#2" names the second box).
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).TakeWhile(w => !w.StartsWith("#")).ToArray();
            if (words.Length == 0) {
                return "";
            }
            try {
                switch (words[0]) {
                    case "tap": Tap(words[1]); break;
                    case "press": Press(words[1], number(words, 2), number(words, 3)); break;
                    case "drag": Drag(words[1], number(words, 2), number(words, 3)); break;
                    case "release": Release(words[1]); break;
                    case "back": Back(); break;
                    case "frames": Frames((int)number(words, 1)); break;
                    case "wait": Wait(number(words, 1)); break;
                    case "place": Place(words[1], number(words, 2), number(words, 3)); break;
                    case "trigger": Trigger(words[1], words[2]); break;
                    case "untrigger": Untrigger(words[1], words[2]); break;
                    case "stay": Stay(words[1], words[2]); break;
                    case "collide": Collide(words[1], words[2], number(words, 3)); break;
                    case "particles": Particles(words[1], (int)number(words, 2)); break;
                    case "show": return Show(words.Length > 1 ? words[1] : null);
                    case "prefs": return Prefs();
                    default: return "error: unknown command " + words[0];
                }
            } catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is KeyNotFoundException) {
                return "error: " + e.Message;
            }
            return "";
        }

        private static float number(string[] words, int index) {
            return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0;
        }

        public void Frames(int count) {
            for (int i = 0; i < count && !Engine.quitRequested; i++) {
                Engine.Frame();
            }
        }

        public void Wait(float seconds) {
            Frames((int)Math.Round(seconds / Engine.FrameSeconds));
        }

        // The active object of that name (or "name#k", the k-th); a clone answers to its prefab's name.
        public GameObject Find(string name) {
            int k = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0) {
                k = int.Parse(name.Substring(hash + 1), CultureInfo.InvariantCulture);
                name = name.Substring(0, hash);
            }
            List<GameObject> found = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == name).ToList();
            if (found.Count == 0) {
                found = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == name + "(Clone)").ToList();
            }
            if (found.Count < k) {
                throw new ArgumentException("no active object " + name + (k > 1 ? "#" + k : ""));
            }
            return found[k - 1];
        }

        public void Tap(string name) {
            int finger = nextFinger();
            Input.TouchDown(finger, screenPoint(centre(Find(name))));
            Engine.Frame();
            Input.TouchUp(finger);
            Engine.Frame();
        }

        // Puts a new finger on the object, dx and dy world units from its centre, and holds it.
        public void Press(string name, float dx, float dy) {
            Vector3 c = centre(Find(name));
            int finger = nextFinger();
            held[name] = finger;
            fingers[finger] = onScreen(screenPoint(new Vector3(c.x + dx, c.y + dy, c.z)));
            Input.TouchDown(finger, fingers[finger]);
            Engine.Frame();
        }

        // Moves the finger held on the object by dx and dy world units.
        public void Drag(string name, float dx, float dy) {
            int finger = heldFinger(name);
            float pixels = Screen.height / (2 * Camera.main.orthographicSize);
            fingers[finger] = onScreen(new Vector2(fingers[finger].x + dx * pixels, fingers[finger].y + dy * pixels));
            Input.TouchMove(finger, fingers[finger]);
            Engine.Frame();
        }

        public void Release(string name) {
            int finger = heldFinger(name);
            held.Remove(name);
            fingers.Remove(finger);
            Input.TouchUp(finger);
            Engine.Frame();
        }

        public void Back() {
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
        }

        public void Place(string name, float x, float y) {
            Transform t = Find(name).transform;
            t.position = new Vector3(x, y, t.position.z);
            Engine.Frame();
        }

        /// <summary>
        /// Each object gets OnTriggerEnter2D with the other's collider, whether or not either
        /// collider is a trigger. Unity's physics sends trigger messages only when one of the two
        /// colliders is a trigger, and only for contacts that its simulation finds.
        /// </summary>
        public void Trigger(string a, string b) {
            both(a, b, "OnTriggerEnter2D", (o, other) => collider(other));
        }

        public void Untrigger(string a, string b) {
            both(a, b, "OnTriggerExit2D", (o, other) => collider(other));
        }

        /// <summary>
        /// Each object gets both OnTriggerStay2D and OnCollisionStay2D, and gets them once. Unity
        /// sends only one of the two kinds for a pair, chosen by whether a collider is a trigger,
        /// and sends it again on each physics step while the pair keeps touching.
        /// </summary>
        public void Stay(string a, string b) {
            GameObject first = Find(a), second = Find(b);
            first.SendMessage("OnTriggerStay2D", collider(second));
            second.SendMessage("OnTriggerStay2D", collider(first));
            both(a, b, "OnCollisionStay2D", (o, other) => new Collision2D(other, Vector2.zero));
        }

        public void Collide(string a, string b, float speed) {
            // The Collision2D that each side gets carries a relative velocity of (speed, 0). Unity
            // works the relative velocity out from the two bodies' motion instead.
            both(a, b, "OnCollisionEnter2D", (o, other) => new Collision2D(other, new Vector2(speed, 0)));
        }

        public void Particles(string name, int count) {
            GameObject g = Find(name);
            for (int i = 0; i < count; i++) {
                // OnParticleCollision gets null here. Unity passes the GameObject that takes part
                // in the collision, so a handler that reads its argument sees nothing from this
                // call.
                g.SendMessage("OnParticleCollision", null);
            }
            Engine.Frame();
        }

        private void both(string a, string b, string message, Func<GameObject, GameObject, object> argument) {
            GameObject first = Find(a), second = Find(b);
            first.SendMessage(message, argument(first, second));
            second.SendMessage(message, argument(second, first));
            Engine.Frame();
        }

        private static Collider2D collider(GameObject g) {
            return g.GetComponent<Collider2D>() ?? g.GetComponentInChildren<Collider2D>();
        }

        private int heldFinger(string name) {
            if (!held.TryGetValue(name, out int finger)) {
                throw new ArgumentException("no finger held on " + name);
            }
            return finger;
        }

        private int nextFinger() {
            int id = 0;
            while (fingers.ContainsKey(id) || held.ContainsValue(id)) {
                id++;
            }
            return id;
        }

        private static Vector3 centre(GameObject g) {
            Collider2D c = g.GetComponent<Collider2D>();
            return c != null ? c.bounds.center : g.transform.position;
        }

        private static Vector2 screenPoint(Vector3 world) {
            Vector3 s = Camera.main.WorldToScreenPoint(world);
            return new Vector2(s.x, s.y);
        }

        // A held finger cannot leave the screen: moved past an edge, it stays on that edge.
        private static Vector2 onScreen(Vector2 p) {
            return new Vector2(Mathf.Clamp(p.x, 0, Screen.width), Mathf.Clamp(p.y, 0, Screen.height));
        }

        public string Prefs() {
            return string.Join("\n", PlayerPrefs.All().OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + " = " + p.Value.Substring(1)));
        }

        // The active objects under NAME (or all) with what can be seen and heard of them.
        public string Show(string name = null) {
            StringBuilder s = new StringBuilder();
            if (name == null) {
                s.Append("scene " + Engine.sceneIndex + ", time scale " + fmt(Time.timeScale));
                if (admob.Admob.Instance().bannerShown) {
                    s.Append(", banner shown");
                }
                if (Advertisement.videosShown > 0) {
                    s.Append(", video ads shown " + Advertisement.videosShown);
                }
                foreach (string url in Engine.openedUrls) {
                    s.Append(", opened " + url);
                }
                if (Facebook.Unity.FB.shares > 0) {
                    s.Append(", shared " + Facebook.Unity.FB.shares + " " + Facebook.Unity.FB.sharedLink);
                }
                foreach (string product in UnityPurchasing.declined) {
                    s.Append(", store declined " + product);
                }
                s.Append("\n");
                foreach (GameObject g in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) {
                    describe(g, 0, s);
                }
            } else {
                describe(Find(name), 0, s);
            }
            return s.ToString().TrimEnd('\n');
        }

        private static void describe(GameObject g, int depth, StringBuilder s) {
            Vector3 p = g.transform.position;
            s.Append(new string(' ', depth * 2) + g.name + " (" + fmt(p.x) + ", " + fmt(p.y) + ")");
            Vector3 scale = g.transform.localScale;
            if (scale.x != 1 || scale.y != 1) {
                s.Append(" scale (" + fmt(scale.x) + ", " + fmt(scale.y) + ")");
            }
            foreach (Component c in Engine.ComponentsOf(g)) {
                s.Append(detail(c));
            }
            s.Append("\n");
            foreach (Transform child in g.transform) {
                if (child.gameObject.activeSelf) {
                    describe(child.gameObject, depth + 1, s);
                }
            }
        }

        private static string detail(Component c) {
            switch (c) {
                case TextMeshPro t:
                    return " text \"" + t.text.Replace("\n", "\\n") + "\"" + (t.font != null ? " font " + t.font.name : "");
                case SpriteRenderer r:
                    Color k = r.color;
                    return (r.enabled ? "" : " hidden") + (r.sprite != null && r.sprite.name != r.name ? " sprite " + r.sprite.name : "") + (k.r == 1 && k.g == 1 && k.b == 1 && k.a == 1 ? "" : " colour " + k);
                case AudioSource a:
                    return (a.isPlaying ? " playing " + a.clip.name : "") + (a.mute ? " muted" : "");
                case HingeJoint2D h:
                    return h.motor.motorSpeed != 0 ? " motor " + fmt(h.motor.motorSpeed) : "";
                case WheelJoint2D w:
                    return w.motor.motorSpeed != 0 ? " motor " + fmt(w.motor.motorSpeed) : "";
                case SliderJoint2D j:
                    return j.motor.motorSpeed != 0 ? " motor " + fmt(j.motor.motorSpeed) : "";
                case Rigidbody2D b:
                    return (b.velocity.x != 0 || b.velocity.y != 0 ? " velocity (" + fmt(b.velocity.x) + ", " + fmt(b.velocity.y) + ")" : "")
                        + (b.gravityScale != 1 ? " gravity scale " + fmt(b.gravityScale) : "");
                case DistanceJoint2D d:
                    return " rope " + fmt(d.distance);
                case ParticleSystem ps:
                    return ps.emissionEnabled ? "" : " not emitting";
            }
            return "";
        }

        private static string fmt(float f) {
            return f.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
