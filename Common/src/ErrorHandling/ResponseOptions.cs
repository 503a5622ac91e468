/*
 * Factory for the two stock response options, Ok and Cancel, backed by a private settable class so
 * callers see only the read-only interface. The Ok option can be flagged destructive, the Cancel
 * option always sets IsCancel, and either may carry a null action by default.
 */
using System;

namespace Common.ErrorHandling
{
    public static class ResponseOptions
    {
        private static readonly string OkCaption = "Ok";
        private static readonly string CancelCaption = "Cancel";

        public static IResponseOption CreateOKResponseOption(Action<object> action = null, bool isDestructive = false)
        {
            return new ResponseOptionImpl {Action = action, Caption = OkCaption, IsDestructive = isDestructive};
        }

        public static IResponseOption CreateCancelResponseOption(Action<object> action = null)
        {
            return new ResponseOptionImpl {Action = action, Caption = CancelCaption, IsCancel = true};
        }

        private class ResponseOptionImpl : IResponseOption
        {
            public string Caption { get; set; }

            public Action<object> Action { get; set; }

            public bool IsDestructive { get; set; }

            public bool IsCancel { get; set; }
        }
    }
}
