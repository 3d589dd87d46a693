// Stand-in for the Unity 4 engine (UnityEngine): vectors, rotations, rays, planes, Mathf and Random, only what
// the game's scripts and the other stand-ins call. Not Unity: a plain replacement.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float k)
        {
            return new Vector3(a.x * k, a.y * k, a.z * k);
        }

        public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
        {
            return from + (to - from) * Mathf.Min(1, Mathf.Max(0, t));
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }
    }

    /// <summary>
    /// A rotation kept as its Euler angles; it turns a vector about z, then x, then y, as Unity does.
    /// </summary>
    public struct Quaternion
    {
        private Vector3 euler;

        public static Quaternion identity { get { return new Quaternion(); } }

        /// <summary>
        /// Gives back the angles exactly as they were passed to Euler, so (0, -90, 0) stays -90.
        /// Unity stores a true quaternion and returns angles in the 0 to 360 range, which would
        /// give 270 here.
        /// </summary>
        public Vector3 eulerAngles { get { return euler; } }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { euler = euler };
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            v = Turn(v.x, v.y, v.z, q.euler.z);
            Vector3 yzx = Turn(v.y, v.z, v.x, q.euler.x);
            Vector3 zxy = Turn(yzx.y, yzx.z, yzx.x, q.euler.y);
            return new Vector3(zxy.y, zxy.z, zxy.x);
        }

        // Turns (a, b) by the angle in degrees, keeping c.
        private static Vector3 Turn(float a, float b, float c, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector3((float)(a * Math.Cos(r) - b * Math.Sin(r)), (float)(a * Math.Sin(r) + b * Math.Cos(r)), c);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct Plane
    {
        private Vector3 normal;
        private float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal;
            distance = -Vector3.Dot(inNormal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(normal, ray.direction);
            enter = along == 0 ? 0 : -(Vector3.Dot(normal, ray.origin) + distance) / along;
            return along != 0 && enter >= 0;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }
    }

    public static class Random
    {
        private static System.Random source = new System.Random();

        public static int Range(int min, int max)
        {
            return source.Next(min, max);
        }
    }
}
