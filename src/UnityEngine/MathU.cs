using System;

namespace UnityEngine
{
    /// <summary>
    /// The game's own math helpers, beside the engine's Mathf: the same rules as Mathf for the
    /// common functions, plus a few the map, mob and collision code need. Everything here may be
    /// called from any thread; RandomAngle draws from one shared, locked generator.
    /// </summary>
    public static class MathU
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        private static readonly System.Random AngleRandom = new System.Random();

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }

        public static float Acos(float value)
        {
            return (float)Math.Acos(value);
        }

        /// <summary>
        /// True when the values differ by less than a millionth of the larger one (and at least by
        /// less than a few float epsilons), as Mathf.Approximately.
        /// </summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        }

        /// <summary>
        /// True when the values differ by less than epsilon.
        /// </summary>
        public static bool Approximately(float a, float b, float epsilon)
        {
            return Math.Abs(b - a) < epsilon;
        }

        public static float Atan(float value)
        {
            return (float)Math.Atan(value);
        }

        public static float Ceil(float value)
        {
            return (float)Math.Ceiling(value);
        }

        public static int CeilToInt(float value)
        {
            return (int)Math.Ceiling(value);
        }

        /// <summary>
        /// Intersects two circles lying in the XZ plane (the Y of the points is the first centre's
        /// Y). Returns how many points they share: 0 when they are apart, nested or concentric
        /// (both points are then the first centre), 1 when they touch (both points are the same),
        /// else 2.
        /// </summary>
        public static int CircleToCircleIntersection(Vector3 center0, float radius0, Vector3 center1, float radius1, out Vector3 intersection0, out Vector3 intersection1)
        {
            intersection0 = intersection1 = center0;
            var dx = center1.x - center0.x;
            var dz = center1.z - center0.z;
            var distance = (float)Math.Sqrt(dx * dx + dz * dz);
            if (distance <= 0f || distance > radius0 + radius1 || distance < Math.Abs(radius0 - radius1))
            {
                return 0;
            }
            // a is the distance from the first centre to the chord through both points, h half the
            // chord's length.
            var a = (radius0 * radius0 - radius1 * radius1 + distance * distance) / (2f * distance);
            var h2 = radius0 * radius0 - a * a;
            var h = h2 > 0f ? (float)Math.Sqrt(h2) : 0f;
            var mx = center0.x + a * dx / distance;
            var mz = center0.z + a * dz / distance;
            intersection0 = new Vector3(mx + h * dz / distance, center0.y, mz - h * dx / distance);
            intersection1 = new Vector3(mx - h * dz / distance, center0.y, mz + h * dx / distance);
            return h > 0f ? 2 : 1;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }

        public static float Cos(float value)
        {
            return (float)Math.Cos(value);
        }

        /// <summary>
        /// The shortest signed turn in degrees from current to target, in [-180, 180].
        /// </summary>
        public static float DeltaAngle(float current, float target)
        {
            var delta = Repeat(target - current, 360f);
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return delta;
        }

        /// <summary>
        /// Blends from lower to upper by slide, holding lower below 0 and upper above 1.
        /// </summary>
        public static float DenormalizeClamp(float lower, float upper, float slide)
        {
            if (slide < 0f)
            {
                return lower;
            }
            if (slide > 1f)
            {
                return upper;
            }
            return lower + (upper - lower) * slide;
        }

        /// <summary>
        /// Floor to int without going through double: a truncation, one less for negative values
        /// with a fraction.
        /// </summary>
        public static int FastFloor(float value)
        {
            var truncated = (int)value;
            return value < truncated ? truncated - 1 : truncated;
        }

        public static float Floor(float value)
        {
            return (float)Math.Floor(value);
        }

        public static int FloorToInt(float value)
        {
            return (int)Math.Floor(value);
        }

        /// <summary>
        /// True when the sphere touches or overlaps the box.
        /// </summary>
        public static bool Intersects(Vector3 center, float radius, Bounds box)
        {
            var min = box.min;
            var max = box.max;
            var dx = center.x < min.x ? min.x - center.x : (center.x > max.x ? center.x - max.x : 0f);
            var dy = center.y < min.y ? min.y - center.y : (center.y > max.y ? center.y - max.y : 0f);
            var dz = center.z < min.z ? min.z - center.z : (center.z > max.z ? center.z - max.z : 0f);
            return dx * dx + dy * dy + dz * dz <= radius * radius;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static float Pow(float value, float power)
        {
            return (float)Math.Pow(value, power);
        }

        /// <summary>
        /// A random heading in degrees, in [0, 360).
        /// </summary>
        public static float RandomAngle()
        {
            lock (AngleRandom)
            {
                return (float)(AngleRandom.NextDouble() * 360.0);
            }
        }

        /// <summary>
        /// Rounds to the nearest int, halves to the even one, as Mathf.RoundToInt.
        /// </summary>
        public static int RoundToInt(float value)
        {
            return (int)Math.Round(value);
        }

        /// <summary>
        /// 1 for zero and positive values, -1 for negative ones, as Mathf.Sign.
        /// </summary>
        public static float Sign(float value)
        {
            return value >= 0f ? 1f : -1f;
        }

        public static float Sin(float value)
        {
            return (float)Math.Sin(value);
        }

        /// <summary>
        /// Moves current towards target by the shortest turn, as a critically damped spring that
        /// takes about smoothTime seconds and turns no faster than maxSpeed degrees a second; one
        /// step of the frame's Time.deltaTime. currentVelocity carries the spring between calls.
        /// </summary>
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
        {
            target = current + DeltaAngle(current, target);
            var deltaTime = Time.deltaTime;
            if (deltaTime <= 0f)
            {
                return current;
            }
            smoothTime = Math.Max(0.0001f, smoothTime);
            var omega = 2f / smoothTime;
            var x = omega * deltaTime;
            var exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            var change = current - target;
            var originalTarget = target;
            var maxChange = maxSpeed * smoothTime;
            change = Clamp(change, -maxChange, maxChange);
            target = current - change;
            var temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            var output = target + (change + temp) * exp;
            // Never overshoots the target.
            if (originalTarget - current > 0f == output > originalTarget)
            {
                output = originalTarget;
                currentVelocity = (output - originalTarget) / deltaTime;
            }
            return output;
        }

        public static float Sqrt(float value)
        {
            return (float)Math.Sqrt(value);
        }

        private static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }
    }
}
