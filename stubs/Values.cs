// Stand-in for the engine's value types (UnityEngine.Vector3, Vector2, Quaternion, Rect, Bounds).
// The arithmetic is handed on to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 V => new N.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.V + b.V);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.V - b.V);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.V);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.V * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.V / d);
        public float magnitude => V.Length();
        // A vector shorter than 1e-5 normalises to zero, as the engine does.
        public Vector3 normalized => magnitude < 1e-5f ? zero : this / magnitude;
        public void Normalize() => this = normalized;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(N.Vector3.Cross(a.V, b.V));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.V, b.V, Math.Clamp(t, 0, 1)));
        /// <summary>
        /// Prints each component in full, where Unity rounds them to a fixed number of decimals.
        /// </summary>
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        Quaternion(N.Quaternion q) { this.q = q; }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));
        // A zero axis gives identity, as the engine does.
        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            axis.normalized.magnitude == 0 ? identity : new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.normalized.V, angle * MathF.PI / 180));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => new Vector3(N.Vector3.Transform(v.V, a.q));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Normalize(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1))));
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        internal Vector3 min => center - size / 2;
        internal Vector3 max => center + size / 2;
        internal Vector3 ClosestPoint(Vector3 p) => new Vector3(N.Vector3.Clamp(p.V, min.V, max.V));
        public bool Contains(Vector3 p) => (ClosestPoint(p) - p).magnitude == 0;
    }
}
