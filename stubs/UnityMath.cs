// Stand-in for the Unity engine's maths types (UnityEngine): vectors, Mathf, Random, Bounds and
// colours, with only what the game's scripts use.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plain value types with only the members the game's scripts use. SmoothDamp reads
    /// Time.deltaTime itself, and Lerp clamps t. Random.Range draws from one unseeded
    /// System.Random, and Color32 converts to Color by dividing each byte by 255.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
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

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        /// <summary>
        /// Follows a critically damped spring towards target, over about smoothTime seconds of
        /// Time.deltaTime, keeping the speed in velocity between calls.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            return new Vector3(
                Damp(current.x, target.x, ref velocity.x, smoothTime),
                Damp(current.y, target.y, ref velocity.y, smoothTime),
                Damp(current.z, target.z, ref velocity.z, smoothTime));
        }

        static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (velocity + omega * change) * Time.deltaTime;
            velocity = (velocity - omega * temp) * decay;
            float result = target + (change + temp) * decay;
            // Never passes the target: the spring stops on it.
            if ((target - current > 0f) == (result > target))
            {
                velocity = 0f;
                return target;
            }
            return result;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// An int from min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return source.Next(min, max);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min
        {
            get { return new Vector3(center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2); }
        }

        public Vector3 max
        {
            get { return new Vector3(center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }
}
