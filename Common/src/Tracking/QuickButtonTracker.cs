/*
 * Records a quick-button selection as a QuickButton event with activity type "Activity", tagged
 * with the source dimension.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class QuickButtonTracker
    {
        public static void Selected(int environment, int index, string buttonId, string attrib, string sourceDimension = TrackHelper.CustomDimensionValueSmartPhone)
        {
            // TrimStart removes every leading character found anywhere in "SmartButton", not the
            // prefix as a unit; for example, "SmartButton3" becomes "3".
            var label = new Dictionary<string, string>
            {
                { "ProgramIndex", index.ToString() },
                { "Environment", environment.ToString() },
                { "Button ID", buttonId.TrimStart("SmartButton".ToCharArray()) }
            };

            TrackHelper.Event(EventCategory.QuickButton, "Activity", attrib, label, sourceDimension);
        }
    }
}
