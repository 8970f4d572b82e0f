// Stand-in for the Unity engine (not Unity's code): the value types that the scripts in src/ use,
// with the plain math of vectors, rotations, bounds and rays. Unity conventions: left-handed,
// Euler angles in degrees applied Z, then X, then Y.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, whereas Unity's normalized returns the zero
        /// vector for very small magnitudes.
        /// </summary>
        public Vector3 normalized => this / magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z));
        public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z));

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized * MathF.Sin(angle * MathF.PI / 360);
            return new Quaternion(n.x, n.y, n.z, MathF.Cos(angle * MathF.PI / 360));
        }

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        // Along the shorter arc; t may leave 0..1, as elastic eases need.
        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            float angle = MathF.Acos(MathF.Min(dot, 1));
            if (angle < 1e-5f) return b;
            float ka = MathF.Sin((1 - t) * angle) / MathF.Sin(angle), kb = MathF.Sin(t * angle) / MathF.Sin(angle);
            return new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
        }

        // Degrees in 0..360, x within -90..90, as Unity reports them.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 r = this * Vector3.right, u = this * Vector3.up, f = this * Vector3.forward;
                float ex = MathF.Asin(Math.Clamp(-f.y, -1, 1)), ey, ez;
                if (MathF.Abs(f.y) < 0.9999f) { ey = MathF.Atan2(f.x, f.z); ez = MathF.Atan2(r.y, u.y); }
                else { ey = MathF.Atan2(-r.z, r.x); ez = 0; }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(float radians) => ((radians * 180 / MathF.PI) % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds
    {
        public Vector3 min, max;

        /// <summary>
        /// Takes the two corners, unlike Unity's Bounds constructor, which takes a centre and a
        /// size.
        /// </summary>
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }

        public bool Intersects(Bounds other) =>
            min.x <= other.max.x && max.x >= other.min.x &&
            min.y <= other.max.y && max.y >= other.min.y &&
            min.z <= other.max.z && max.z >= other.min.z;

        // Distance along the ray to where it enters, or -1 when it misses.
        internal float Enter(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Built on System.Random, so a seed gives different numbers than Unity's own generator
        /// would.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);

        // min inclusive, max exclusive
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    /// <summary>
    /// deltaTime is fixed here; in Unity it is the measured length of the last frame.
    /// </summary>
    public static class Time
    {
        // One frame is 0.02 s of game time, for Update and FixedUpdate alike.
        public static float deltaTime => Engine.FrameTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Tests the world-aligned box around the collider, so a rotated box is hit over a
                // larger area than in Unity, which tests the box itself.
                float d = c.bounds.Enter(ray);
                if (d >= 0 && d <= maxDistance && (hit.collider == null || d < hit.distance))
                {
                    hit = new RaycastHit { collider = c, distance = d };
                }
            }
            return hit.collider != null;
        }
    }
}
