/*
 * Reports onboarding and guiding-tip interactions. ReceiveOnBoarding maps true to "YesPlease" and
 * false to "NoThanks". GuidingTips sends the status as the attribute, with the source as its only
 * data pair.
 */
using System.Collections.Generic;

namespace Common.Tracking 
{
  
public static class GuidingTipsTracker
    {
        public static void ReceiveOnBoarding(bool status)
        {
            TrackHelper.Event(EventCategory.Onboarding, "Action", !status ? "NoThanks" : "YesPlease");
        }

        public static void GuidingTips (string source, string status)
        {

            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
                { "Source", source },
            };

            TrackHelper.Event(EventCategory.GuidingTips, "Action", status, pairs);
        }
    }

}
