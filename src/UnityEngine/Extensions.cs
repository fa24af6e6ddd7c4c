namespace UnityEngine
{
    /// <summary>
    /// The game's extension methods on engine values: rounding floats to ints, clamping ints
    /// and comparing vectors.
    /// </summary>
    public static class Extensions
    {
        public static float Abs(this float value)
        {
            return MathU.Abs(value);
        }

        public static int Clamp(this int value, int min, int max)
        {
            return MathU.Clamp(value, min, max);
        }

        public static int Clamp01(this int value)
        {
            return MathU.Clamp(value, 0, 1);
        }

        public static int CeilToInt(this float value)
        {
            return MathU.CeilToInt(value);
        }

        public static int FloorToInt(this float value)
        {
            return MathU.FloorToInt(value);
        }

        public static int RoundToInt(this float value)
        {
            return MathU.RoundToInt(value);
        }

        /// <summary>
        /// True when the values differ by less than epsilon.
        /// </summary>
        public static bool Approximately(this float value, float other, float epsilon)
        {
            return MathU.Approximately(value, other, epsilon);
        }

        /// <summary>
        /// True when every component is approximately equal, in MathU.Approximately's sense.
        /// </summary>
        public static bool EqualTo(this Vector3 vector, Vector3 other)
        {
            return MathU.Approximately(vector.x, other.x) && MathU.Approximately(vector.y, other.y) && MathU.Approximately(vector.z, other.z);
        }

        /// <summary>
        /// True when the points lie no farther apart than precision.
        /// </summary>
        public static bool EqualToWithPrecision(this Vector3 vector, Vector3 other, float precision)
        {
            return vector.SquareDistanceTo(other) <= precision * precision;
        }

        /// <summary>
        /// True when the points lie no farther apart than precision.
        /// </summary>
        public static bool EqualToWithPrecision(this Vector2 vector, Vector2 other, float precision)
        {
            var dx = vector.x - other.x;
            var dy = vector.y - other.y;
            return dx * dx + dy * dy <= precision * precision;
        }

        public static float SquareDistanceTo(this Vector3 vector, Vector3 other)
        {
            var dx = vector.x - other.x;
            var dy = vector.y - other.y;
            var dz = vector.z - other.z;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// The squared distance between the points projected on the ground (XZ) plane, so height
        /// is ignored.
        /// </summary>
        public static float SquareDistanceInProjectionTo(this Vector3 vector, Vector3 other)
        {
            var dx = vector.x - other.x;
            var dz = vector.z - other.z;
            return dx * dx + dz * dz;
        }
    }
}
