/*
 * Describes one choice offered with a message: its caption, flags, and a callback that takes an
 * object.
 */
using System;

namespace Common.ErrorHandling
{
    public interface IResponseOption
    {
        string Caption { get; }

        bool IsDestructive { get; }

        bool IsCancel { get; }

        Action<object> Action { get; }
    }
}
