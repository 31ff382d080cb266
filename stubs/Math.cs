// Stand-in for the Unity engine's math types: only what the game's scripts and the example call.
// Unity's axes: left-handed, y up, z forward; angles in degrees unless a name says radians.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        /// <summary>
        /// Turns current toward target by at most maxRadiansDelta and moves its length toward
        /// target's by at most maxMagnitudeDelta.
        /// </summary>
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float ma = current.magnitude, mb = target.magnitude;
            if (ma == 0 || mb == 0)
            {
                return current;
            }
            var a = current * (1 / ma);
            var b = target * (1 / mb);
            var dot = Math.Clamp(a.x * b.x + a.y * b.y + a.z * b.z, -1f, 1f);
            var perpendicular = b - a * dot;
            if (perpendicular.magnitude < 1e-6f)
            {
                // Opposite directions: any turn is as short, so turn in the horizontal plane.
                perpendicular = new Vector3(a.z, 0, -a.x);
            }
            if (perpendicular.magnitude > 0)
            {
                perpendicular = perpendicular * (1 / perpendicular.magnitude);
            }
            var step = Math.Min(maxRadiansDelta, MathF.Acos(dot));
            var length = ma + Math.Clamp(mb - ma, -maxMagnitudeDelta, maxMagnitudeDelta);
            return (a * MathF.Cos(step) + perpendicular * MathF.Sin(step)) * length;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        /// <summary>Turns about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            var half = degrees * MathF.PI / 360;
            var s = MathF.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        /// <summary>Faces forward with no roll, so y stays up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            var length = forward.magnitude;
            if (length == 0)
            {
                return identity;
            }
            return Euler(Degrees(MathF.Asin(-forward.y / length)), Degrees(MathF.Atan2(forward.x, forward.z)), 0);
        }

        public Vector3 eulerAngles
        {
            get
            {
                // Read off the rotation matrix of y * x * z.
                var sinX = Math.Clamp(-2 * (y * z - w * x), -1f, 1f);
                if (MathF.Abs(sinX) > 0.9999f)
                {
                    return new Vector3(Degrees(MathF.Asin(sinX)), Degrees(MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z))), 0);
                }
                return new Vector3(Degrees(MathF.Asin(sinX)),
                    Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
        }

        static float Degrees(float radians)
        {
            var d = radians * 180 / MathF.PI % 360;
            return d < 0 ? d + 360 : d;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static float LerpAngle(float a, float b, float t)
        {
            var delta = ((b - a) % 360 + 360) % 360;
            if (delta > 180)
            {
                delta -= 360;
            }
            return a + delta * Math.Clamp(t, 0f, 1f);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1, a = 1 };
    }
}
