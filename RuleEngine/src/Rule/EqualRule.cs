/*
 * Builds comparison rules: each constructor turns an EqualOperationEnum into its name through
 * OperationUtility and passes it to RuleBase with two strings, a rule and a string, or two rules.
 */
using RuleEngine.Enum;
using RuleEngine.Utility;

namespace RuleEngine.Rule
{
    public sealed class EqualRule : RuleBase
    {
        private EqualRule() { }

        public EqualRule(string left, EqualOperationEnum op, string right) : base(left, OperationUtility.ConvertToString(op), right) { }

        public EqualRule(RuleBase primaryRule, EqualOperationEnum op, string right) : base(primaryRule, OperationUtility.ConvertToString(op), right) { }

        public EqualRule(RuleBase primaryRule, EqualOperationEnum op, RuleBase secondaryRule) : base(primaryRule, OperationUtility.ConvertToString(op), secondaryRule) { }
    }
}
