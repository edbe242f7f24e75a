/*
 * Stand-in for the engine's runtime: the frame loop and scene loading (Engine, the host's side),
 * Time, Input, Screen, Application, PlayerPrefs (kept in a file under persistentDataPath),
 * Resources (files under a Resources folder beside the program, else assets the host supplies),
 * SceneManager and Debug.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

    // The host's side of the engine: it registers scene builders, supplies assets, sets input and
    // steps frames. Scripts never call it.
    public static class Engine {
        public const float FrameSeconds = 1f / 60f;

        internal static bool buildingPrefab;
        internal static bool buildingScene;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int pendingScene = -1;

        // Assets for Resources.Load that are not files: prefabs, blank art.
        public static Func<string, Object> assets;
        public static readonly List<string> errors = new List<string>();
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested;
        // Set by a host that runs as the Unity editor; the player keeps it false.
        public static bool runsAsEditor;
        private static int frameCount;
        public static int sceneIndex = -1;

        // A fresh engine: no objects, no scenes, time and input at rest, prefs read from dataPath.
        public static void Reset(string dataPath) {
            objects.ForEach(o => o.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            errors.Clear();
            openedUrls.Clear();
            pendingScene = -1;
            sceneIndex = -1;
            quitRequested = false;
            runsAsEditor = false;
            frameCount = 0;
            assets = null;
            buildingPrefab = false;
            buildingScene = false;
            Time.reset();
            Input.reset();
            Application.dataFolder = dataPath;
            PlayerPrefs.reset();
            // A fixed seed, so every reset draws the same sequence; Unity's sequence differs
            // between runs.
            Random.generator = new System.Random(1);
            Facebook.Unity.FB.reset();
            admob.Admob.reset();
            Advertisements.Advertisement.reset();
            Purchasing.UnityPurchasing.reset();
        }

        public static void RegisterScene(int index, Action build) {
            scenes[index] = build;
        }

        // Builds objects that are not in the scene: they never wake and are copied by Instantiate.
        public static GameObject BuildPrefab(Func<GameObject> build) {
            bool was = buildingPrefab;
            buildingPrefab = true;
            try {
                return build();
            } finally {
                buildingPrefab = was;
            }
        }

        public static IEnumerable<GameObject> SceneObjects() {
            return objects.FindAll(o => !o.destroyed);
        }

        public static IEnumerable<Component> ComponentsOf(GameObject gameObject) {
            return gameObject.components.FindAll(c => !c.destroyed);
        }

        internal static List<Component> LiveComponents() {
            return components.FindAll(c => !c.destroyed);
        }

        // Loads a scene at once (the host's start); SceneManager.LoadScene waits for the frame's end.
        public static void LoadScene(int index) {
            pendingScene = -1;
            foreach (GameObject g in objects.ToArray()) {
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) {
                    DestroyNow(g);
                }
            }
            if (!scenes.TryGetValue(index, out Action build)) {
                throw new ArgumentException("Scene " + index + " is not registered");
            }
            sceneIndex = index;
            buildingScene = true;
            try {
                build();
            } finally {
                buildingScene = false;
            }
            foreach (Component c in components.ToArray()) {
                AwakeComponent(c);
            }
            processDestroyQueue();
        }

        internal static void RequestScene(int index) {
            pendingScene = index;
        }

        // One frame: Start where due, FixedUpdate, Update, coroutines, LateUpdate, the end of the
        // frame, then the deferred destroys and a requested scene load.
        public static void Frame() {
            frameCount++;
            Time.advance();
            Input.beginFrame();
            runStarts();
            // FixedUpdate runs exactly once per frame here, while Unity runs it as many times as
            // fixed steps fit in the elapsed time, which can be none or several.
            if (Time.timeScale > 0) {
                callAll("FixedUpdate");
            }
            callAll("Update");
            runCoroutines(false);
            callAll("LateUpdate");
            runCoroutines(true);
            processDestroyQueue();
            if (pendingScene >= 0) {
                LoadScene(pendingScene);
            }
            Input.endFrame();
        }

        internal static void Register(GameObject g) {
            if (g.inScene) {
                objects.Add(g);
            }
        }

        internal static void Register(Component c) {
            if (c.gameObject.inScene) {
                components.Add(c);
            }
        }

        internal static void AwakeComponent(Component c) {
            if (buildingScene || c.awoken || c.destroyed || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) {
                return;
            }
            c.awoken = true;
            if (c is MonoBehaviour m) {
                Call(m, "Awake", null);
            }
        }

        // Wakes what has not woken in a hierarchy that has just become active or been copied.
        internal static void AwakeNew(GameObject root) {
            if (buildingScene || !root.inScene || !root.activeInHierarchy) {
                return;
            }
            foreach (Component c in root.components.ToArray()) {
                AwakeComponent(c);
            }
            foreach (Transform child in root.transform) {
                AwakeNew(child.gameObject);
            }
        }

        private static void runStarts() {
            bool any = true;
            while (any) {
                any = false;
                foreach (Component c in components.ToArray()) {
                    if (c is MonoBehaviour m && m.awoken && !m.started && !m.destroyed && m.enabled && m.gameObject.activeInHierarchy) {
                        m.started = true;
                        any = true;
                        Call(m, "Start", null);
                    }
                }
            }
        }

        private static void callAll(string message) {
            foreach (Component c in components.ToArray()) {
                if (c is MonoBehaviour m && m.started && !m.destroyed && m.enabled && m.gameObject.activeInHierarchy) {
                    Call(m, message, null);
                }
            }
        }

        // Finds a message by name whatever its access; the most derived declaration wins.
        internal static void Call(MonoBehaviour target, string message, object argument) {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; t != null && method == null; t = t.BaseType) {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (m.Name == message && m.GetParameters().Length <= 1) {
                            method = m;
                            break;
                        }
                    }
                }
                messages[(type, message)] = method;
            }
            if (method == null) {
                return;
            }
            try {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            } catch (TargetInvocationException e) {
                LogException(e.InnerException);
            }
        }

        private static void LogException(Exception e) {
            errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            step(c);
            return c;
        }

        // A null routine stops all of the owner's coroutines.
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) {
            foreach (Coroutine c in coroutines) {
                if (c.owner == owner && (routine == null || ReferenceEquals(c.routine, routine))) {
                    c.done = true;
                }
            }
        }

        internal static void StopCoroutinesIn(GameObject root) {
            foreach (Coroutine c in coroutines) {
                for (Transform t = c.owner.transform; t != null; t = t.parent) {
                    if (t.gameObject == root) {
                        c.done = true;
                    }
                }
            }
        }

        private static void step(Coroutine c) {
            try {
                if (!c.routine.MoveNext()) {
                    c.done = true;
                    return;
                }
            } catch (Exception e) {
                c.done = true;
                LogException(e);
                return;
            }
            c.steppedFrame = frameCount;
            c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        private static void runCoroutines(bool endOfFrame) {
            foreach (Coroutine c in coroutines.ToArray()) {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
                    c.done = true;
                    continue;
                }
                // A yield started this frame resumes the next, but for the end of this frame.
                if (c.atEndOfFrame == endOfFrame && (endOfFrame || frameCount > c.steppedFrame) && Time.time >= c.resumeAt) {
                    step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void QueueDestroy(Object obj) {
            if (!destroyQueue.Contains(obj)) {
                destroyQueue.Add(obj);
            }
        }

        private static void processDestroyQueue() {
            while (destroyQueue.Count > 0) {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) {
                return;
            }
            if (obj is GameObject g) {
                foreach (Transform child in g.transform) {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in g.components.ToArray()) {
                    destroyComponent(c);
                }
                if (g.transform.parent != null) {
                    g.transform.parent.children.Remove(g.transform);
                }
                g.destroyed = true;
                objects.Remove(g);
            } else if (obj is Component c && !(obj is Transform)) {
                destroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        private static void destroyComponent(Component c) {
            if (c is MonoBehaviour m && m.awoken) {
                Call(m, "OnDestroy", null);
            }
            c.destroyed = true;
            components.Remove(c);
        }

        // Instantiate's copy: the whole hierarchy with its components, fields that point inside
        // the copied hierarchy pointing to the copies, and "(Clone)" after the root's name.
        internal static GameObject Clone(GameObject original) {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = cloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map) {
                if (pair.Key is Component from && !(from is Transform)) {
                    copyFields(from, (Component)pair.Value, map);
                }
            }
            return copy;
        }

        private static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.copyLocal(source.transform);
            if (parent != null) {
                copy.transform.setParent(parent, false);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components) {
                if (!(c is Transform) && !c.destroyed) {
                    Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.attach(made);
                    map[c] = made;
                }
            }
            foreach (Transform child in source.transform) {
                cloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // The engine's own components copy all their state; scripts copy what the engine would
        // serialize: public fields and fields marked SerializeField.
        private static void copyFields(Component from, Component to, Dictionary<Object, Object> map) {
            if (from is Behaviour b) {
                ((Behaviour)to).enabled = b.enabled;
            }
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly && !engineType) {
                        continue;
                    }
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) {
                        continue;
                    }
                    f.SetValue(to, remap(f.GetValue(from), map));
                }
            }
        }

        private static object remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array) {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) {
                    copy.SetValue(remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public static class Time {
        private static float scaledTime;
        private static float realTime;

        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// A fixed sixtieth of a second times timeScale, not the measured length of the frame as in
        /// Unity.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
        /// <summary>
        /// Fixed at a sixtieth of a second with no setter, while Unity's defaults to 0.02 and can
        /// be set.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameSeconds; } }
        public static float unscaledDeltaTime { get { return Engine.FrameSeconds; } }
        public static float time { get { return scaledTime; } }
        public static float unscaledTime { get { return realTime; } }

        internal static void reset() {
            scaledTime = 0;
            realTime = 0;
            timeScale = 1;
        }

        internal static void advance() {
            scaledTime += deltaTime;
            realTime += unscaledDeltaTime;
        }
    }

    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode {
        Escape
    }

    // Touches and the back key come from the host. The first touch also drives the mouse, as on a
    // phone.
    public static class Input {
        private static readonly List<Touch> fingers = new List<Touch>();
        private static Touch[] frameTouches = new Touch[0];
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> framekeys = new HashSet<KeyCode>();
        private static Vector3 mouse;

        public static int touchCount { get { return frameTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
        public static Vector3 mousePosition { get { return mouse; } }

        public static Touch GetTouch(int index) {
            return frameTouches[index];
        }

        public static bool GetMouseButtonUp(int button) {
            return button == 0 && frameTouches.Length > 0 && frameTouches[0].phase == TouchPhase.Ended;
        }

        public static bool GetKeyDown(KeyCode key) {
            return framekeys.Contains(key);
        }

        // The host's side: a finger goes down, moves or lifts before the next frame.
        public static void TouchDown(int fingerId, Vector2 position) {
            fingers.RemoveAll(f => f.fingerId == fingerId);
            fingers.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began });
        }

        public static void TouchMove(int fingerId, Vector2 position) {
            changeFinger(fingerId, t => {
                t.position = position;
                if (t.phase != TouchPhase.Began) {
                    t.phase = TouchPhase.Moved;
                }
                return t;
            });
        }

        public static void TouchUp(int fingerId) {
            changeFinger(fingerId, t => {
                t.phase = TouchPhase.Ended;
                return t;
            });
        }

        // Rewrites the touch of a finger that is down.
        private static void changeFinger(int fingerId, Func<Touch, Touch> change) {
            int i = fingers.FindIndex(f => f.fingerId == fingerId);
            if (i >= 0) {
                fingers[i] = change(fingers[i]);
            }
        }

        public static void PressKey(KeyCode key) {
            keys.Add(key);
        }

        internal static void reset() {
            fingers.Clear();
            keys.Clear();
            framekeys.Clear();
            frameTouches = new Touch[0];
            mouse = Vector3.zero;
        }

        internal static void beginFrame() {
            frameTouches = fingers.ToArray();
            framekeys.Clear();
            framekeys.UnionWith(keys);
            keys.Clear();
            if (frameTouches.Length > 0) {
                mouse = frameTouches[0].position;
            }
        }

        internal static void endFrame() {
            fingers.RemoveAll(f => f.phase == TouchPhase.Ended);
            for (int i = 0; i < fingers.Count; i++) {
                Touch t = fingers[i];
                t.phase = TouchPhase.Stationary;
                fingers[i] = t;
            }
        }
    }

    public static class Screen {
        /// <summary>
        /// A fixed 1280 by 720 whatever the window, where Unity reports the real size; the camera's
        /// 16:9 width comes from this.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum RuntimePlatform {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application {
        internal static string dataFolder = ".";

        public static string persistentDataPath { get { return dataFolder; } }
        /// <summary>
        /// Always LinuxPlayer whatever system the program runs on, unlike Unity, which reports the
        /// real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return Engine.runsAsEditor; } }
        /// <summary>
        /// A fixed value, where Unity returns the identifier set in the project's player settings.
        /// </summary>
        public static string identifier { get { return "com.zenmevio.constructioncity2"; } }

        // Recorded for the host to print; nothing is opened.
        public static void OpenURL(string url) {
            Engine.openedUrls.Add(url);
        }

        /// <summary>
        /// Only raises a flag for the host, while Unity's player closes.
        /// </summary>
        public static void Quit() {
            Engine.quitRequested = true;
        }
    }

    // Kept in a file under persistentDataPath and written on every change, so settings survive a
    // restart.
    public static class PlayerPrefs {
        private static Dictionary<string, string> values;

        private static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        private static Dictionary<string, string> prefs {
            get {
                if (values == null) {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file)) {
                        foreach (string line in File.ReadAllLines(file)) {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) {
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void reset() {
            values = null;
        }

        public static IEnumerable<KeyValuePair<string, string>> All() {
            return prefs;
        }

        public static int GetInt(string key, int defaultValue) {
            return prefs.TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue) {
            return prefs.TryGetValue(key, out string v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
        }

        public static void SetInt(string key, int value) {
            prefs[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
            Save();
        }

        public static void SetString(string key, string value) {
            // Newlines become spaces so that each pref stays on one line of the file. Unity keeps
            // the string unchanged, so a value read back here can differ from the one set.
            prefs[key] = "s" + value.Replace("\n", " ");
            Save();
        }

        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (var pair in prefs) {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }
    }

    public static class Resources {
        private static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // A text file under the Resources folder, else an asset the host supplies, else null.
        public static Object Load(string path) {
            foreach (string extension in new[] { ".xml", ".txt" }) {
                string file = Path.Combine(folder, path + extension);
                if (File.Exists(file)) {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return Engine.assets == null ? null : Engine.assets(path);
        }

        public static Object Load(string path, Type systemTypeInstance) {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object {
            return Load(path) as T;
        }
    }

    // Logs go to standard error, apart from what the player prints.
    public static class Debug {
        public static void Log(object message) {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {

        // The scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) {
            Engine.RequestScene(sceneBuildIndex);
        }
    }
}
