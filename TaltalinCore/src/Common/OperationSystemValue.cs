/*
 * Names operating systems, with None as the default; CA1720 is silenced around the platform names.
 */
namespace Taltalin.Core.Common
{
    public enum OperationSystemValue
    {
        None,
#pragma warning disable CA1720 // Identifier contains type name

        Android,
        iOS
#pragma warning restore CA1720 // Identifier contains type name
    }
}
