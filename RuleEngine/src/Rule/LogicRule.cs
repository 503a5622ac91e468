/*
 * Combines two rules with a logic operator whose name OperationUtility supplies to RuleBase. The
 * four constructors cover every pairing of EqualRule and LogicRule operands, so nested trees such
 * as (a And b) Or c can be built, but plain strings are never operands.
 */
using RuleEngine.Enum;
using RuleEngine.Utility;

namespace RuleEngine.Rule
{
    public sealed class LogicRule : RuleBase
    {
        private LogicRule() { }

        public LogicRule(EqualRule primaryRule, LogicOperationEnum op, EqualRule secondaryRule) : base(primaryRule, OperationUtility.ConvertToString(op), secondaryRule) { }

        public LogicRule(LogicRule primaryRule, LogicOperationEnum op, EqualRule secondaryRule) : base(primaryRule, OperationUtility.ConvertToString(op), secondaryRule) { }

        public LogicRule(EqualRule primaryRule, LogicOperationEnum op, LogicRule secondaryRule) : base(primaryRule, OperationUtility.ConvertToString(op), secondaryRule) { }

        public LogicRule(LogicRule primaryRule, LogicOperationEnum op, LogicRule secondaryRule) : base (primaryRule, OperationUtility.ConvertToString(op), secondaryRule) { }
    }
}
