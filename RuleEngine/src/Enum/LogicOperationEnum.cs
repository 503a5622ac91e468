/*
 * Names two logical joins, each matching an OperationConstants string.
 */
using System;

namespace RuleEngine.Enum
{
    public enum LogicOperationEnum
    {
        And,
        Or
    }

}
