// Stand-in for the Unity engine: the value types and math the game calls, in Unity's axes
// (y up, z forward, x right) and Euler order (Z, X, then Y), handed on to System.Numerics.
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);

        internal Num.Vector3 N => new Num.Vector3(x, y, z);
        internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public float magnitude => N.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.N - b.N);
        public static Vector3 operator -(Vector3 a) => From(-a.N);
        public static Vector3 operator *(Vector3 a, float d) => From(a.N * d);
        public static Vector3 operator /(Vector3 a, float d) => From(a.N / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).N.LengthSquared() < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => N.GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(Num.Vector3.Lerp(a.N, b.N, Mathf.Clamp01(t)));
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Cross(Vector3 a, Vector3 b) => From(Num.Vector3.Cross(a.N, b.N));
        public static Vector3 Scale(Vector3 a, Vector3 b) => From(a.N * b.N);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
        }

        public static float Angle(Vector3 from, Vector3 to)
        {
            float m = from.magnitude * to.magnitude;
            if (m < 1e-15f) return 0;
            return System.MathF.Acos(System.Math.Clamp(Num.Vector3.Dot(from.N, to.N) / m, -1f, 1f)) * Mathf.Rad2Deg;
        }
    }

    public struct Quaternion
    {
        internal Num.Quaternion q;

        internal Quaternion(Num.Quaternion q) { this.q = q; }

        public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(Num.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * Mathf.Deg2Rad));

        public static Quaternion Inverse(Quaternion a) => new Quaternion(Num.Quaternion.Inverse(a.q));

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(Num.Quaternion.Normalize(Num.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t))));

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 z = forward.normalized;
            if (z == Vector3.zero) return identity;
            Vector3 x = Vector3.Cross(upwards, z).normalized;
            if (x == Vector3.zero) x = Vector3.Cross(Vector3.forward, z).normalized;
            Vector3 y = Vector3.Cross(z, x);
            var m = new Num.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1);
            return new Quaternion(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(m)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(Num.Vector3.Transform(v.N, a.q));
    }

    public static class Mathf
    {
        public const float Deg2Rad = System.MathF.PI / 180f;
        public const float Rad2Deg = 180f / System.MathF.PI;
        public static float Sin(float f) => System.MathF.Sin(f);
        public static float Tan(float f) => System.MathF.Tan(f);
        public static float Abs(float f) => System.MathF.Abs(f);
        public static float Clamp01(float f) => System.Math.Clamp(f, 0f, 1f);
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static bool operator ==(Color a, Color b) => a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
        public static bool operator !=(Color a, Color b) => !(a == b);
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 min, max;

        internal Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }

        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        internal bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        // The world box around a local box (center, size) placed by transform t.
        internal static Bounds Around(Transform t, Vector3 center, Vector3 size)
        {
            var lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1));
                Vector3 p = t.TransformPoint(corner);
                lo = Vector3.From(Num.Vector3.Min(lo.N, p.N));
                hi = Vector3.From(Num.Vector3.Max(hi.N, p.N));
            }
            return new Bounds(lo, hi);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public enum ForceMode { Impulse }

    public enum KeyCode
    {
        A, D, E, J, K, N, Q, S, W, X,
        Period, Slash, Quote,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        LeftControl, RightControl, LeftShift, RightShift
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
