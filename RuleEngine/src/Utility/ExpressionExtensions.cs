/*
 * Unwraps a parameterless decimal lambda into its body as a BinaryExpression; other expression
 * types throw, and a non-binary body fails the cast.
 */
using System;
using System.Linq.Expressions;
using RuleEngine.Rule;

namespace RuleEngine.Utility
{
    static class ExpressionExtensions
    {
        public static Expression LambdaExpressionToDecimalBinaryExpression(this Expression input)
        {
            if (!(input is Expression<Func<decimal>> result))
        	{
    			throw new Exception("Expression should be a Lambda Func<decimal>");
    		}
            return (BinaryExpression)result.Body;
        }
    }
}
