/*
 * Stand-in for the engine's 2D physics. Nothing is simulated: colliders have bounds from their
 * transform, bodies and joints keep the values the game sets, and motion, collisions and triggers
 * come from the host (the player). Physics2D.Raycast is a point test.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class Collider2D : Behaviour {
        public Vector2 offset;

        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }

        // A bounds overlap of two live colliders.
        public bool IsTouching(Collider2D collider) {
            return isLive() && collider != null && collider.isLive() && bounds.overlaps(collider.bounds);
        }

        internal bool isLive() {
            return !destroyed && enabled && gameObject.activeInHierarchy;
        }

        internal virtual bool overlapPoint(Vector2 point) {
            return bounds.containsPoint(point);
        }

    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds {
            get {
                float hx = size.x / 2, hy = size.y / 2;
                return transform.boundsOf(new Vector2(offset.x - hx, offset.y - hy), new Vector2(offset.x + hx, offset.y - hy),
                    new Vector2(offset.x - hx, offset.y + hy), new Vector2(offset.x + hx, offset.y + hy));
            }
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;

        private float worldRadius {
            get {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        public override Bounds bounds {
            get {
                float r = worldRadius;
                return new Bounds(transform.TransformPoint(offset), new Vector3(r * 2, r * 2, 0));
            }
        }

        internal override bool overlapPoint(Vector2 point) {
            Vector3 c = transform.TransformPoint(offset);
            float dx = point.x - c.x, dy = point.y - c.y;
            return dx * dx + dy * dy <= worldRadius * worldRadius;
        }
    }

    public class PolygonCollider2D : Collider2D {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public override Bounds bounds {
            get {
                Vector2[] corners = new Vector2[points.Length];
                for (int i = 0; i < points.Length; i++) {
                    corners[i] = new Vector2(points[i].x + offset.x, points[i].y + offset.y);
                }
                return transform.boundsOf(corners);
            }
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public float mass = 1;
        public Vector2 centerOfMass;

        /// <summary>
        /// The setter moves the transform at once and keeps its z, while Unity's
        /// Rigidbody2D.position moves the body and the transform follows after the next physics
        /// step.
        /// </summary>
        public Vector2 position {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation {
            get { return transform.angle; }
            set { transform.angle = value; }
        }

        // Forces change the kept velocity as over one fixed step; nothing moves by itself.
        public void AddForce(Vector2 force) {
            velocity = new Vector2(velocity.x + force.x * Time.fixedDeltaTime / mass, velocity.y + force.y * Time.fixedDeltaTime / mass);
        }

        /// <summary>
        /// Divides by mass, where Unity divides by the body's rotational inertia, so the angular
        /// velocity gained differs from Unity's.
        /// </summary>
        public void AddTorque(float torque) {
            angularVelocity += torque * Time.fixedDeltaTime / mass;
        }
    }

    public struct JointMotor2D {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public struct JointTranslationLimits2D {
        public float min { get; set; }
    }

    public class Joint2D : Behaviour {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
    }

    public class AnchoredJoint2D : Joint2D {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
    }

    public class HingeJoint2D : AnchoredJoint2D {
        public JointMotor2D motor;
        public bool useLimits;
    }

    public class WheelJoint2D : AnchoredJoint2D {
        public JointMotor2D motor;
        public bool useMotor = true;
    }

    public class SliderJoint2D : AnchoredJoint2D {
        public JointMotor2D motor;
        public JointTranslationLimits2D limits;

        /// <summary>
        /// Always 0, because nothing moves along the joint; Unity reports the current translation
        /// along the slider's axis.
        /// </summary>
        public float jointTranslation { get { return 0; } }
    }

    public class DistanceJoint2D : AnchoredJoint2D {
        public float distance = 1;
    }

    public class Collision2D {
        private readonly GameObject other;
        private readonly Vector2 velocity;

        // Made by the host, which stands in for the physics engine.
        public Collision2D(GameObject other, Vector2 relativeVelocity) {
            this.other = other;
            velocity = relativeVelocity;
        }

        public GameObject gameObject { get { return other; } }
        public Vector2 relativeVelocity { get { return velocity; } }
    }

    public struct RaycastHit2D {
        private readonly Collider2D hitCollider;

        internal RaycastHit2D(Collider2D collider) {
            hitCollider = collider;
        }

        public Collider2D collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }

        public static implicit operator bool(RaycastHit2D hit) {
            return hit.hitCollider != null;
        }
    }

    public static class Physics2D {

        // A point test: every caller passes a zero direction, which is not followed. Where several
        // colliders hold the point, the one nearest the camera (lowest world z) wins, then the
        // smallest, then the one created last.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            Collider2D best = null;
            float bestZ = 0, bestArea = 0;
            foreach (Component c in Engine.LiveComponents()) {
                if (!(c is Collider2D collider) || !collider.isLive() || !collider.overlapPoint(origin)) {
                    continue;
                }
                Bounds b = collider.bounds;
                float z = collider.transform.position.z, area = b.size.x * b.size.y;
                if (best == null || z < bestZ || (z == bestZ && area <= bestArea)) {
                    best = collider;
                    bestZ = z;
                    bestArea = area;
                }
            }
            return new RaycastHit2D(best);
        }
    }
}
