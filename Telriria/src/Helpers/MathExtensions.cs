/*
 * Clamps any comparable value into [min, max]; for example, 15.Clamp(0, 10) gives 10 and -3 gives
 * 0.
 */
using System;

namespace Telriria.Helpers
{
    public static class MathExtensions
    {
        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0) return min;
            if (value.CompareTo(max) > 0) return max;
            return value;
        }
    }
}
