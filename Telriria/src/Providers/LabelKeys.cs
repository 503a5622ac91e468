/*
 * Holds the label keys as constants. Each constant's value is spelled exactly like its name, so a
 * mistyped constant is a compile error, where a mistyped string literal would compile.
 */
namespace Telriria.Providers
{
    /// <summary>
    /// Keys of the labels file (labels/labels__lang=xx.json) that the view models name.
    /// </summary>
    public static class LabelKeys
    {
        /// <summary>
        /// Because these are const, each value is copied into any assembly that uses it when that
        /// assembly is compiled, so a changed value reaches other assemblies only after they are
        /// rebuilt.
        /// </summary>
        public const string SER_22 = "SER_22";
        public const string SER_23 = "SER_23";
        public const string SER_24 = "SER_24";
        public const string SER_25 = "SER_25";
        public const string SER_26 = "SER_26";
        public const string SER_27 = "SER_27";
        public const string SER_28 = "SER_28";
        public const string SER_29 = "SER_29";
        public const string SER_30 = "SER_30";
        public const string SET_00 = "SET_00";
        public const string SET_03 = "SET_03";
        public const string SET_06 = "SET_06";
        public const string SET_07 = "SET_07";
        public const string SET_55 = "SET_55";
        public const string SET_57 = "SET_57";
        public const string SET_58 = "SET_58";
        public const string SET_59 = "SET_59";
        public const string SET_60 = "SET_60";
        public const string SET_61 = "SET_61";
        public const string SET_62 = "SET_62";
        public const string SET_98 = "SET_98";
    }
}
