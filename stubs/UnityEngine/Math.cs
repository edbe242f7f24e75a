/*
 * Stand-in for the engine's math types: Vector2, Vector3, Quaternion (rotations about z only),
 * Color, Bounds, Mathf and Random, with the members the game and its stand-ins use.
 */
using System;
using System.Globalization;

namespace UnityEngine {

    /// <summary>
    /// Imitates Unity's vectors, colors, bounds and math helpers with plain floats. Rotations keep
    /// only the z angle, and the text forms print at most two decimals in the invariant culture.
    /// </summary>
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }

        public override string ToString() {
            return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ")";
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        // A critically damped spring towards the target, one step of the frame's scaled time.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
            float dt = Time.deltaTime;
            if (dt <= 0) {
                return current;
            }
            float vx = currentVelocity.x, vy = currentVelocity.y, vz = currentVelocity.z;
            Vector3 result = new Vector3(damp(current.x, target.x, ref vx, smoothTime, dt),
                damp(current.y, target.y, ref vy, smoothTime, dt), damp(current.z, target.z, ref vz, smoothTime, dt));
            currentVelocity = new Vector3(vx, vy, vz);
            return result;
        }

        private static float damp(float current, float target, ref float velocity, float smoothTime, float dt) {
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float k = omega * dt;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            float change = current - target;
            float temp = (velocity + omega * change) * dt;
            velocity = (velocity - omega * temp) * decay;
            float output = target + (change + temp) * decay;
            if ((target - current > 0) == (output > target)) {
                output = target;
                velocity = 0;
            }
            return output;
        }

        public override string ToString() {
            return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ", " + Mathf.Format(z) + ")";
        }
    }

    public struct Quaternion {
        public float z;
        public float w;

        public static Quaternion identity { get { return Euler(0, 0, 0); } }

        // Only the rotation about z is kept; the game rotates nothing else.
        public static Quaternion Euler(float x, float y, float z) {
            double half = z * Math.PI / 360.0;
            return new Quaternion { z = (float)Math.Sin(half), w = (float)Math.Cos(half) };
        }

        internal float zAngle { get { return (float)(2 * Math.Atan2(z, w) * 180.0 / Math.PI); } }

        public static Vector3 operator *(Quaternion rotation, Vector3 point) {
            double a = rotation.zAngle * Math.PI / 180.0;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector3(point.x * c - point.y * s, point.x * s + point.y * c, point.z);
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1) {
        }

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }

        public static Color Lerp(Color a, Color b, float t) {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() {
            return "RGBA(" + Mathf.Format(r) + ", " + Mathf.Format(g) + ", " + Mathf.Format(b) + ", " + Mathf.Format(a) + ")";
        }
    }

    public struct Bounds {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) {
            this.center = center;
            extents = new Vector3(size.x / 2, size.y / 2, size.z / 2);
        }

        public Vector3 size { get { return new Vector3(extents.x * 2, extents.y * 2, extents.z * 2); } }

        /// <summary>
        /// Tests only x and y and ignores z, unlike Unity's Bounds.Contains and Intersects, which
        /// test all three axes.
        /// </summary>
        internal bool containsPoint(Vector2 p) {
            return p.x >= center.x - extents.x && p.x <= center.x + extents.x && p.y >= center.y - extents.y && p.y <= center.y + extents.y;
        }

        internal bool overlaps(Bounds o) {
            return Math.Abs(center.x - o.center.x) <= extents.x + o.extents.x && Math.Abs(center.y - o.center.y) <= extents.y + o.extents.y;
        }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static float Atan(float f) {
            return (float)Math.Atan(f);
        }

        public static float Sin(float f) {
            return (float)Math.Sin(f);
        }

        public static float Pow(float f, float p) {
            return (float)Math.Pow(f, p);
        }

        public static float Sqrt(float f) {
            return (float)Math.Sqrt(f);
        }

        // The lower limit is tested first, as the engine does.
        public static float Clamp(float value, float min, float max) {
            if (value < min) {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Max(float a, float b) {
            return a > b ? a : b;
        }

        public static float Min(float a, float b) {
            return a < b ? a : b;
        }

        // The shortest turn from current to target, from -180 to 180 degrees.
        public static float DeltaAngle(float current, float target) {
            return ((target - current) % 360 + 540) % 360 - 180;
        }

        public static float Clamp01(float value) {
            return Clamp(value, 0, 1);
        }

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Clamp01(t);
        }

        public static int CeilToInt(float f) {
            return (int)Math.Ceiling(f);
        }

        internal static string Format(float f) {
            return f.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    public static class Random {
        /// <summary>
        /// Seeded with 1, so each run draws the same numbers, unlike Unity, which seeds its
        /// generator differently at each start; NextDouble also never gives 1, while Unity's value
        /// can.
        /// </summary>
        internal static System.Random generator = new System.Random(1);

        public static float value { get { return (float)generator.NextDouble(); } }
    }
}
