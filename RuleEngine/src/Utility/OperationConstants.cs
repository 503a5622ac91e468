/*
 * Mirrors the member names of the three operation enums as string constants: four arithmetic, six
 * comparison and two logical values.
 */
namespace RuleEngine.Utility
{
    //these strings will be used in the json, so there's no possible missmatch
    public static class OperationConstants
    {
        /// <summary>
        /// Each value equals the matching enum member's ToString() output, so text and enum forms
        /// compare directly.
        /// </summary>
        public const string ADD = "Add";
        public const string SUBTRACT = "Subtract";
        public const string MULTIPLY = "Multiply";
        public const string DIVIDE = "Divide";
        public const string EQUAL = "Equal";
        public const string NOTEQUAL = "NotEqual";
        public const string LESSTHAN = "LessThan";
        public const string LESSTHANOREQUAL = "LessThanOrEqual";
        public const string GREATERTHAN = "GreaterThan";
        public const string GREATERTHANOREQUAL = "GreaterThanOrEqual";
        public const string AND = "And";
        public const string OR = "Or";
    }
}
