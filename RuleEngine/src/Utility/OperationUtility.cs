/*
 * Maps each operation enum value to its own member name, the string form RuleBase receives as a
 * rule's operator. Each overload switches over the listed members and returns null for any value
 * outside them, such as an integer cast to the enum.
 */
using RuleEngine.Enum;

namespace RuleEngine.Utility
{
    public static class OperationUtility
    {
        /// <summary>
        /// Add becomes "Add", Subtract "Subtract", and so on; only these four members map to a
        /// name.
        /// </summary>
        public static string ConvertToString(MathOperationEnum mathOp)
        {
            // Stays null unless one of the cases below matches.
            string op = null;
            switch (mathOp)
            {
                case MathOperationEnum.Add:
                    op = MathOperationEnum.Add.ToString();
                    break;
                case MathOperationEnum.Subtract:
                    op = MathOperationEnum.Subtract.ToString();
                    break;
                case MathOperationEnum.Multiply:
                    op = MathOperationEnum.Multiply.ToString();
                    break;
                case MathOperationEnum.Divide:
                    op = MathOperationEnum.Divide.ToString();
                    break;
            }
            return op;
        }

        /// <summary>
        /// Covers the six comparison members; any other value returns null, which then reaches
        /// RuleBase as the operator.
        /// </summary>
        public static string ConvertToString(EqualOperationEnum equalOp)
        {
            string op = null;
            switch (equalOp)
            {
                case EqualOperationEnum.Equal:
                    op = EqualOperationEnum.Equal.ToString();
                    break;
                case EqualOperationEnum.NotEqual:
                    op = EqualOperationEnum.NotEqual.ToString();
                    break;
                case EqualOperationEnum.GreaterThan:
                    op = EqualOperationEnum.GreaterThan.ToString();
                    break;
                case EqualOperationEnum.GreaterThanOrEqual:
                    op = EqualOperationEnum.GreaterThanOrEqual.ToString();
                    break;

                case EqualOperationEnum.LessThan:
                    op = EqualOperationEnum.LessThan.ToString();
                    break;
                case EqualOperationEnum.LessThanOrEqual:
                    op = EqualOperationEnum.LessThanOrEqual.ToString();
                    break;
            }
            return op;
        }

        /// <summary>
        /// Only And and Or are mapped; LogicRule passes the result straight to RuleBase.
        /// </summary>
        public static string ConvertToString(LogicOperationEnum logicOp)
        {
            string op = null;
            switch (logicOp)
            {
                case LogicOperationEnum.And:
                    op = LogicOperationEnum.And.ToString();
                    break;
                case LogicOperationEnum.Or:
                    op = LogicOperationEnum.Or.ToString();
                    break;
            }
            return op;
        }
    }
}
