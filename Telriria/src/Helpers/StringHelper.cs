/*
 * Removes one leading or trailing occurrence of a string using ordinal comparison; for example,
 * "++12".TrimStart("+") gives "+12". Any exception, such as one from a null argument, returns the
 * input unchanged.
 */
using System;
namespace Telriria.Helpers
{
    public static class StringHelper
    {
        public static string TrimStart(this string str, string sStartValue)
        {
            try
            {
                if (str.StartsWith(sStartValue, StringComparison.Ordinal))
                {
                    str = str.Remove(0, sStartValue.Length);
                }
            }
            catch (Exception) { }
            return str;
        }


        public static string TrimEnd(this string str, string sEndValue)
        {
            try
            {
                if (str.EndsWith(sEndValue, StringComparison.Ordinal))
                {
                    str = str.Remove(str.Length - sEndValue.Length, sEndValue.Length);
                }
            }
            catch (Exception) { }
            return str;
        }
    }
}
