/*
 * Names six comparisons, each matching a string in OperationConstants.
 */
using System;

namespace RuleEngine.Enum
{
    public enum EqualOperationEnum
    {
        Equal,
        NotEqual,
        LessThan,
        LessThanOrEqual,
        GreaterThan,
        GreaterThanOrEqual
    }

}
