// Stand-in for the Unity engine's maths (UnityEngine): vectors, rotations about the z axis (all that
// a 2D game turns), Mathf, Color and Random, with only the members the game and the host call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        /// <summary>
        /// A zero vector gives NaN components here, unlike Unity, which returns the zero vector.
        /// </summary>
        public Vector2 normalized => this * (1 / MathF.Sqrt(x * x + y * y));

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = MathF.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y + toTarget.z * toTarget.z);
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>A rotation about the z axis, kept as an angle in degrees in [0, 360).</summary>
    public struct Quaternion
    {
        readonly float angle;

        Quaternion(float degrees) { angle = degrees - 360 * MathF.Floor(degrees / 360); }

        public Vector3 eulerAngles => new Vector3(0, 0, angle);

        /// <summary>
        /// Only the axis's z part counts and it is not normalized, so AngleAxis(90, (0,0,2)) gives
        /// 180 here. Unity normalizes the axis and also turns about x and y.
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(angle * axis.z);

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float delta = to.angle - from.angle;
            delta -= 360 * MathF.Floor((delta + 180) / 360);
            return new Quaternion(from.angle + Math.Clamp(delta, -maxDegreesDelta, maxDegreesDelta));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.angle + b.angle);

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            float radians = rotation.angle * MathF.PI / 180, cos = MathF.Cos(radians), sin = MathF.Sin(radians);
            return new Vector3(cos * v.x - sin * v.y, sin * v.x + cos * v.y, v.z);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Rad2Deg = 180 / MathF.PI;
        public static float Round(float f) => MathF.Round(f);
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Min(float a, float b) => MathF.Min(a, b);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static int Range(int min, int max) => random.Next(min, max);
    }
}
