using System;

namespace Common
{
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Raises the event with empty arguments; an event without subscribers is skipped.
        /// </summary>
        public static void Raise(this EventHandler handler, object sender)
        {
            handler?.Invoke(sender, EventArgs.Empty);
        }
    }
}
