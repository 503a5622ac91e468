/*
 * String and sequence helpers used when reading values from the SDK.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Norlebex.Sdk
{
    public static class Utils
    {
        /// <summary>
        /// Takes the second ';'-separated field: "a;b;c" gives "b", and a null input or one without
        /// ';' gives null.
        /// </summary>
        internal static string ExtractFirmwareVersion(this string productId) {
            string version = null;
            if (productId != null) {
                var split = productId.Split(";");
                if (split == null) return version;
                split.TryGetElement(1, out version);
            }
            return version;
        }

        /// <summary>
        /// Count() walks the sequence once and ElementAtOrDefault walks it again. An index at or
        /// past the end yields default and false.
        /// </summary>
        internal static bool TryGetElement<T>(this IEnumerable<T> array, int index, out T element) {
            if (index < array.Count()) {
                element = array.ElementAtOrDefault(index);
                return true;
            }
            element = default(T);
            
            return false;
        }
    }
}
