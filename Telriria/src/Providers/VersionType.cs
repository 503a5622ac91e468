/*
 * Parses dotted version strings into integer parts and orders them part by part, with the
 * comparison operators and Equals all built on one Compare method.
 */
using System;
using System.Collections.Generic;

namespace Telriria.Providers
{
    public class VersionType
    {
        public List<int> StringSplitted { get; set; }

        /// <summary>
        /// Each dot-separated part becomes one entry. A part that is not an integer becomes 0,
        /// because TryParse sets its out value to 0 on failure, so "1.a.3" gives [1, 0, 3] and ""
        /// gives [0].
        /// </summary>
        public VersionType(string s) {
            var stringSplitted = s.Split('.');
            StringSplitted = new List<int>();
            foreach(string point in stringSplitted)
            {
                int pointInt;
                int.TryParse(point, out pointInt);
                StringSplitted.Add(pointInt);
            }
        }
        static VersionType FromString(string s)
        {
            return new VersionType(s);
        }

        /// <summary>
        /// Parts are compared pairwise over the shorter length, so "1.10" is greater than "1.9"
        /// since 10 &gt; 9. When the shared prefix is equal the longer list is greater, so "1.2.0"
        /// compares above "1.2" and the two are not equal.
        /// </summary>
        public static int Compare(VersionType first, VersionType second) {
            int range = Math.Min(first.StringSplitted.Count, second.StringSplitted.Count);
            for(int i = 0; i < range; i++) {
                if (first.StringSplitted[i] > second.StringSplitted[i])
                {
                    return +1;
                }else if (first.StringSplitted[i] < second.StringSplitted[i])
                {
                    return -1;
                }
            }
            if (first.StringSplitted.Count > second.StringSplitted.Count) {
                return +1;
            }
            else if (first.StringSplitted.Count < second.StringSplitted.Count)
            {
                return -1;
            }
            return 0;
        }
        public static bool operator <(VersionType first, VersionType second)
        {
            return Compare(first, second) < 0;            
        }
        public static bool operator >(VersionType first, VersionType second)
        {
            return Compare(first, second) > 0;
        }
        /// <summary>
        /// Compare dereferences both arguments, so null is checked here before calling it.
        /// </summary>
        public static bool operator ==(VersionType first, VersionType second)
        {
            if (ReferenceEquals(first, second)) return true;
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null)) return false;
            return Compare(first, second) == 0;
        }
        public static bool operator !=(VersionType first, VersionType second)
        {
            return !(first == second);
        }
        /// <summary>
        /// Any argument that is not a VersionType, null included, gives false; otherwise equality
        /// means Compare returns 0.
        /// </summary>
        public override bool Equals(object version)
        {
            if(version is VersionType)
            {
                VersionType v = (VersionType)version;
                return Compare(this, v) == 0;
            }
            return false;
        }
        /// <summary>
        /// These operators, like &lt; and &gt;, call Compare directly, so both operands must be
        /// non-null.
        /// </summary>
        public static bool operator <=(VersionType first, VersionType second)
        {
            return Compare(first, second) <= 0;
        }
        public static bool operator >=(VersionType first, VersionType second)
        {
            return Compare(first, second) >= 0;
        }
    }
}
