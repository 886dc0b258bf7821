// A plain stand-in for the Unity engine: the value types and maths that the scripts call.
using System;

namespace UnityEngine {

    /// <summary>
    /// Vectors carry only the arithmetic below, and Quaternion holds no values.
    /// </summary>
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Any index but 0 gives y, and there is no setter; Unity's indexer throws for an index
        /// other than 0 or 1.
        /// </summary>
        public float this[int index] {
            get { return index == 0 ? x : y; }
        }

        public static float Distance(Vector2 a, Vector2 b) {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) {
            this.center = center;
            this.size = size;
        }
    }

    public struct BoundsInt {
        public int xMin, yMin, xMax, yMax;
    }

    public static class Mathf {
        public static int RoundToInt(float f) {
            return (int)Math.Round(f);
        }

        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static float Max(float a, float b) {
            return Math.Max(a, b);
        }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        // Both ends included.
        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        // The upper end excluded.
        public static int Range(int min, int max) {
            return max > min ? random.Next(min, max) : min;
        }
    }
}
