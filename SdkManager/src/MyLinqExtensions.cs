/*
 * Adds In, which is true when the value is among the given arguments; a null array gives false.
 */
using System.Linq;

namespace SdkManager
{
    public static class MyLinqExtensions
    {
        public static bool In<T>(this T needle, params T[] haystack) => haystack?.Contains(needle) == true;
    }
}
