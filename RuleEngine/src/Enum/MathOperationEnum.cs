/*
 * Names four arithmetic operations, each matching an OperationConstants string.
 */
using System;

namespace RuleEngine.Enum
{
    public enum MathOperationEnum
    {
        Add,
        Subtract,
        Multiply,
        Divide
    }
}
