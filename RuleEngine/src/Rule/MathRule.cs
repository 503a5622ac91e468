/*
 * Builds arithmetic rules: the MathOperationEnum is turned into its name by OperationUtility and
 * handed to RuleBase together with two strings, a rule and a string, or two rules.
 */
using RuleEngine.Enum;
using RuleEngine.Utility;

namespace RuleEngine.Rule
{
    public sealed class MathRule : RuleBase
    {
        private MathRule() { }

        public MathRule(string left, MathOperationEnum op, string right) : base(left, OperationUtility.ConvertToString(op), right) { }

        public MathRule(RuleBase primaryRule, MathOperationEnum op, string right) : base(primaryRule, OperationUtility.ConvertToString(op), right) { }

        public MathRule(RuleBase primaryRule, MathOperationEnum op, RuleBase secondaryRule) : base(primaryRule, OperationUtility.ConvertToString(op), secondaryRule) { }
    }
}
