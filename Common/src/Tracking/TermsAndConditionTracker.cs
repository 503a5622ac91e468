/*
 * Reports entering and closing the terms and conditions screen. Both methods use the same
 * CloseTermsAndConditions category, so the attribute "Enter" or "Exit" tells them apart. The
 * "From" pair carries the origin or the close reason.
 */
using System.Collections.Generic;

namespace Common.Tracking 
{
    public static class TermsAndConditionTracker
    {
        public static void Close(string reason)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "From", reason }
            };

            TrackHelper.Event(EventCategory.CloseTermsAndConditions, "Action", "Exit", pairs);
        }

        public static void EnterFrom(string enterFrom)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "From", enterFrom }
            };

            TrackHelper.Event(EventCategory.CloseTermsAndConditions, "Action", "Enter", pairs);
        }
    }
}
