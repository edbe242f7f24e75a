/*
 * Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
 * MonoBehaviour, with coroutines and the inspector attributes the game uses. The objects of the
 * running scene live in Engine's lists (Runtime.cs), which plays the frame loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// Imitates Unity's object model. Each Object gets a rising instance ID, and a destroyed one
    /// compares equal to null. GameObjects and components register with Engine, which queues
    /// destruction, wakes new objects and runs coroutines. Components are looked up by type, by
    /// class name, or depth first through active children.
    /// </summary>
    public class Object {
        private static int nextInstanceID;
        private readonly int instanceID = ++nextInstanceID;
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() {
            return instanceID;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object x, Object y) {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) {
            return !(x == y);
        }

        public override bool Equals(object other) {
            return other is Object o ? this == o : (other == null && destroyed);
        }

        public override int GetHashCode() {
            return instanceID;
        }

        public override string ToString() {
            return name;
        }

        // The game copies GameObjects only.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject copy = Engine.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.AwakeNew(copy);
            return copy;
        }

        /// <summary>
        /// A component passed here fails the cast to GameObject and throws, while Unity clones the
        /// component's GameObject and returns the matching component of the clone.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            Transform source = ((GameObject)(Object)original).transform;
            return (T)Instantiate(original, source.position, source.rotation);
        }

        public static void Destroy(Object obj) {
            if (obj != null) {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj) {
            if (obj != null) {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target) {
            GameObject g = gameObjectOf(target);
            if (g != null) {
                g.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object {
            foreach (Component c in Engine.LiveComponents()) {
                if (c is T t && c.gameObject.activeInHierarchy) {
                    return t;
                }
            }
            return null;
        }

        private static GameObject gameObjectOf(Object o) {
            return o is Component c ? c.gameObject : o as GameObject;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool keepOnLoad;
        internal bool active = true;
        private readonly Transform objectTransform;
        private string objectTag = "Untagged";

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            inScene = !Engine.buildingPrefab;
            objectTransform = new Transform();
            attach(objectTransform);
            Engine.Register(this);
        }

        public Transform transform { get { return objectTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag being set is not defined in
        /// the project.
        /// </summary>
        public string tag { get { return objectTag; } set { objectTag = value; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy {
            get {
                for (Transform t = objectTransform; t != null; t = t.parent) {
                    if (!t.gameObject.active) {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value) {
            if (active == value) {
                return;
            }
            active = value;
            if (!value) {
                Engine.StopCoroutinesIn(this);
            } else if (activeInHierarchy) {
                Engine.AwakeNew(this);
            }
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            attach(c);
            Engine.AwakeComponent(c);
            return c;
        }

        internal void attach(Component c) {
            c.owner = this;
            components.Add(c);
            Engine.Register(c);
        }

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T t && !c.destroyed) {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (Component c in components) {
                if (type.IsInstanceOfType(c) && !c.destroyed) {
                    return c;
                }
            }
            return null;
        }

        // Resolves a component by the name of its class, as the level files name vehicles.
        public Component GetComponent(string type) {
            foreach (Component c in components) {
                for (Type t = c.GetType(); t != null; t = t.BaseType) {
                    if (t.Name == type && !c.destroyed) {
                        return c;
                    }
                }
            }
            return null;
        }

        // Searches this object and then its active children, depth first.
        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null) {
                return own;
            }
            foreach (Transform child in objectTransform) {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value) {
            if (!activeInHierarchy) {
                return;
            }
            foreach (Component c in components.ToArray()) {
                if (c is MonoBehaviour m && !m.destroyed) {
                    Engine.Call(m, methodName, value);
                }
            }
        }
    }

    public class Component : Object {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }

        // Finds the enumerator method by name, private ones included.
        public Coroutine StartCoroutine(string methodName) {
            for (Type t = GetType(); t != null; t = t.BaseType) {
                var m = t.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) {
                    return StartCoroutine((IEnumerator)m.Invoke(this, null));
                }
            }
            throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started", nameof(methodName));
        }

        // Stops only the coroutine running this very enumerator.
        public void StopCoroutine(IEnumerator routine) {
            Engine.StopCoroutine(this, routine);
        }

        // Stops the coroutine that StartCoroutine returned; null throws, as in the engine.
        public void StopCoroutine(Coroutine routine) {
            routine.done = true;
        }

        public void StopAllCoroutines() {
            Engine.StopCoroutine(this, null);
        }
    }

    public class YieldInstruction {
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool atEndOfFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute {
    }

    public sealed class TooltipAttribute : PropertyAttribute {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) {
            this.tooltip = tooltip;
        }
    }

    public sealed class RangeAttribute : PropertyAttribute {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) {
            this.min = min;
            this.max = max;
        }
    }
}
