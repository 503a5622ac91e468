/*
 * Reports a fitting rating: the source is the event attribute under "Source", and the satisfaction
 * level and answer are sent as data pairs.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class FittingRating
    {
        public static void FittingRatingSucceded(string source, string satisfactionLevel, string answer)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "SatisfactionLevel", satisfactionLevel },
              { "Answer", answer }
            };

            TrackHelper.Event(EventCategory.FittingRating, "Source", source, pairs);
        }
    }
}
