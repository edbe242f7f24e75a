/*
 * Stand-in for the engine's Transform in two dimensions: a position, a rotation about z and a
 * scale relative to the parent. Setting the parent keeps the world position, rotation and scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// Keeps a local position, angle about z and scale for each node and composes them up the
    /// parent chain. World points come from scaling, rotating and offsetting through each ancestor
    /// in turn, and inverse points undo those steps from the root down. A scale component of zero
    /// makes the inverse give 0 on that axis. Only the z angle is kept, so eulerAngles reports 0
    /// for x and y and drops any x or y it is given, unlike Unity, which keeps all three.
    /// </summary>
    public class Transform : Component, IEnumerable {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        private float localAngle;
        private Vector3 localScl = Vector3.one;

        internal Transform() {
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        // The world angle about z in degrees, not wrapped (Rigidbody2D.rotation reads it as it is).
        internal float angle {
            get { return localAngle + (parentTransform == null ? 0 : parentTransform.angle); }
            set { localAngle = value - (parentTransform == null ? 0 : parentTransform.angle); }
        }

        public Quaternion rotation {
            get { return Quaternion.Euler(0, 0, angle); }
            set { angle = value.zAngle; }
        }

        public Vector3 eulerAngles {
            get { return new Vector3(0, 0, ((angle % 360) + 360) % 360); }
            set { angle = value.z; }
        }

        internal Vector3 lossyScale {
            get {
                if (parentTransform == null) {
                    return localScl;
                }
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public Transform parent {
            get { return parentTransform; }
            set { setParent(value, true); }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        public IEnumerator GetEnumerator() {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(float x, float y, float z) {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 scaled = new Vector3(point.x * localScl.x, point.y * localScl.y, point.z * localScl.z);
            Vector3 p = Quaternion.Euler(0, 0, localAngle) * scaled + localPos;
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position) {
            Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            p = Quaternion.Euler(0, 0, -localAngle) * (p - localPos);
            return new Vector3(divide(p.x, localScl.x), divide(p.y, localScl.y), divide(p.z, localScl.z));
        }

        /// <summary>
        /// Only zAngle is applied and xAngle and yAngle are ignored, unlike Unity, which rotates
        /// about all three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) {
            localAngle += zAngle;
        }

        // Moves along the object's own axes.
        public void Translate(float x, float y, float z) {
            position = position + rotation * new Vector3(x, y, z);
        }

        // The axis-aligned box around the given local corners, in world space.
        internal Bounds boundsOf(params Vector2[] corners) {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Vector2 c in corners) {
                Vector3 p = TransformPoint(c);
                minX = Math.Min(minX, p.x);
                minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x);
                maxY = Math.Max(maxY, p.y);
            }
            return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, position.z), new Vector3(maxX - minX, maxY - minY, 0));
        }

        internal void setParent(Transform newParent, bool keepWorld) {
            Vector3 worldPosition = position;
            float worldAngle = angle;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null) {
                newParent.children.Add(this);
            }
            if (keepWorld) {
                position = worldPosition;
                angle = worldAngle;
                Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(divide(worldScale.x, p.x), divide(worldScale.y, p.y), divide(worldScale.z, p.z));
            }
        }

        internal void copyLocal(Transform other) {
            localPos = other.localPos;
            localAngle = other.localAngle;
            localScl = other.localScl;
        }

        private static float divide(float a, float b) {
            return b == 0 ? 0 : a / b;
        }
    }
}
