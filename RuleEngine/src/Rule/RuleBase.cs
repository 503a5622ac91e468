using System;
using System.Globalization;
using System.Linq.Expressions;

namespace RuleEngine.Rule
{
    /// <summary>
    /// One node of a rule: a left operand (a member name of the request, or a nested rule), an
    /// operator named as in OperationConstants, and a right operand (a member name of the request, a
    /// value, or a nested rule). CompileRule turns the tree into a predicate over the request.
    /// </summary>
    public abstract class RuleBase
    {
        private readonly string left;
        private readonly RuleBase leftRule;
        private readonly string op;
        private readonly string right;
        private readonly RuleBase rightRule;

        protected RuleBase() { }

        protected RuleBase(string left, string op, string right)
        {
            this.left = left;
            this.op = op;
            this.right = right;
        }

        protected RuleBase(RuleBase leftRule, string op, string right)
        {
            this.leftRule = leftRule;
            this.op = op;
            this.right = right;
        }

        protected RuleBase(RuleBase leftRule, string op, RuleBase rightRule)
        {
            this.leftRule = leftRule;
            this.op = op;
            this.rightRule = rightRule;
        }

        /// <summary>
        /// Compiles the rule into a predicate over T; expr receives the built expression as text.
        /// Throws when a member is unknown or the operator does not apply to the operand types.
        /// </summary>
        public Func<T, bool> CompileRule<T>(out string expr)
        {
            var parameter = Expression.Parameter(typeof(T), "request");
            var body = Build(parameter);
            expr = body.ToString();
            return Expression.Lambda<Func<T, bool>>(body, parameter).Compile();
        }

        private Expression Build(ParameterExpression parameter)
        {
            var leftOperand = leftRule != null ? leftRule.Build(parameter) : Expression.PropertyOrField(parameter, left);
            var rightOperand = rightRule != null ? rightRule.Build(parameter) : Operand(parameter, right, leftOperand.Type);
            return Expression.MakeBinary(NodeType(op), leftOperand, rightOperand);
        }

        /// <summary>
        /// A member of the request when it has one of that name, else the value in the left
        /// operand's type.
        /// </summary>
        private static Expression Operand(ParameterExpression parameter, string text, Type type)
        {
            if (parameter.Type.GetProperty(text) != null || parameter.Type.GetField(text) != null)
                return Expression.PropertyOrField(parameter, text);
            return Expression.Constant(Convert.ChangeType(text, type, CultureInfo.InvariantCulture), type);
        }

        private static ExpressionType NodeType(string op)
        {
            switch (op)
            {
                case "And":
                    return ExpressionType.AndAlso;
                case "Or":
                    return ExpressionType.OrElse;
                default:
                    // Add, Subtract, Multiply, Divide, Equal, NotEqual, LessThan, LessThanOrEqual,
                    // GreaterThan and GreaterThanOrEqual are named alike in ExpressionType.
                    return (ExpressionType)System.Enum.Parse(typeof(ExpressionType), op);
            }
        }
    }
}
