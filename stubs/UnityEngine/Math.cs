// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Mathf, Random, Rect,
// Color): only what the game's scripts and the host use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var a = axis.normalized;
            double h = angle * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(Vector3 e) =>
            AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, Vector3.forward);
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));

        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler((float)(-Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
        }

        // Each angle reads back within [0, 360).
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2 * (y * z - w * x), ex, ey, ez = 0;
                if (Math.Abs(m12) > 0.99999)
                {
                    ex = -Math.Sign(m12) * Math.PI / 2;
                    ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                }
                else
                {
                    ex = Math.Asin(-m12);
                    ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
        }

        static float Deg(double rad) => (float)(((rad * 180 / Math.PI) % 360 + 360) % 360);
    }

    public static class Mathf
    {
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>
        /// The lattice comes from a fixed seed, so the noise repeats from run to run but need not
        /// match Unity's values.
        /// </summary>
        static readonly int[] perm = BuildPermutation();

        static int[] BuildPermutation()
        {
            var r = new System.Random(1);
            var p = new int[256];
            for (int i = 0; i < 256; i++) p[i] = i;
            for (int i = 255; i > 0; i--) { int j = r.Next(i + 1); (p[i], p[j]) = (p[j], p[i]); }
            return p;
        }

        // Gradient noise on a lattice, in 0..1.
        public static float PerlinNoise(float x, float y)
        {
            int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
            float xf = x - xi, yf = y - yi;
            float u = Fade(xf), v = Fade(yf);
            float n00 = Grad(xi, yi, xf, yf), n10 = Grad(xi + 1, yi, xf - 1, yf);
            float n01 = Grad(xi, yi + 1, xf, yf - 1), n11 = Grad(xi + 1, yi + 1, xf - 1, yf - 1);
            float n = Lerp(Lerp(n00, n10, u), Lerp(n01, n11, u), v);
            return Clamp01(n * 0.7071f + 0.5f);
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

        static float Grad(int xi, int yi, float dx, float dy)
        {
            switch (perm[(perm[xi & 255] + yi) & 255] & 3)
            {
                case 0: return dx + dy;
                case 1: return -dx + dy;
                case 2: return dx - dy;
                default: return -dx - dy;
            }
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run of this stub draws the same sequence; Unity seeds its
        /// generator differently on each start.
        /// </summary>
        internal static System.Random source = new System.Random(0);
        /// <summary>
        /// NextDouble never returns 1, so this value stays below 1, while Unity's can be exactly 1.
        /// </summary>
        public static float value => (float)source.NextDouble();
        public static int Range(int min, int max) => min < max ? source.Next(min, max) : min;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0);
    }
}
