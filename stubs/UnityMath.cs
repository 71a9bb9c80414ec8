// Stand-in for Unity's maths types (UnityEngine): Vector2, Vector3, Quaternion (turns about the
// z axis only, as a 2D game uses it), Mathf and Color.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }

        public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }

        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

        // A negative maxDistanceDelta moves away from the target.
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f) return target;
            return new Vector2(current.x + toTarget.x / distance * maxDistanceDelta, current.y + toTarget.y / distance * maxDistanceDelta);
        }

        /// <summary>
        /// Prints at most two decimals and drops trailing zeros, as in (1, 0.5), and Vector3 prints
        /// the same without z; Unity prints fixed decimals and includes z.
        /// </summary>
        public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }

        public override string ToString() { return ((Vector2)this).ToString(); }
    }

    public struct Quaternion
    {
        internal float angle; // degrees about z

        public static Quaternion identity { get { return new Quaternion(); } }
        public Vector3 eulerAngles { get { return new Vector3(0f, 0f, (angle % 360f + 360f) % 360f); } }

        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { angle = z }; }
        public static Quaternion Inverse(Quaternion rotation) { return new Quaternion { angle = -rotation.angle }; }
        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { angle = a.angle + b.angle }; }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float cos = MathF.Cos(rotation.angle * Mathf.Deg2Rad), sin = MathF.Sin(rotation.angle * Mathf.Deg2Rad);
            return new Vector3(point.x * cos - point.y * sin, point.x * sin + point.y * cos, point.z);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public const float Deg2Rad = 0.01745329f;
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        /// <summary>
        /// Compares exactly, where Unity's Color equality allows a tiny tolerance.
        /// </summary>
        public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public override bool Equals(object other) { return other is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
    }
}
