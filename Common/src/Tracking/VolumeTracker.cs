/*
 * Reports volume changes and opening or collapsing the split volume view, each as one event with a
 * source dimension that defaults to "SmartPhone". The device type is sent under the key
 * "StreamerID".
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class VolumeTracker
    {
        public static void VolumeChanged(string side, int oldValue, int newValue, uint environment, int programID, string deviceType, bool isInFavorite, string source = "SmartPhone")
        {
            // TrackHelper.IncreaseDecrease derives the direction text by comparing old with new;
            // the volume values themselves are not sent.
            string action = TrackHelper.IncreaseDecrease(oldValue, newValue);

            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "StreamerID", deviceType },
              { "Side", side },
              { "ProgramIndex", programID.ToString() },
              { "EnvironmentID", environment.ToString() },
              { "ProgramType", TrackHelper.ProgramType(isInFavorite) }
            };

            TrackHelper.Event(EventCategory.VolumeChanged, "Activity", action, pairs, source);
        }

        public  static void Split(bool status, uint environment, int programID, string deviceType, bool isInFavorite, string source = "SmartPhone")
        {
            // true sends "Access" and false sends "Collapse".
            string action = status ? "Access" : "Collapse";

            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
                { "ProgramIndex", programID.ToString() },
                { "EnvironmentID", environment.ToString() },
                { "StreamerID", deviceType },
                { "ProgramType", TrackHelper.ProgramType(isInFavorite) },
            };

            TrackHelper.Event(EventCategory.SplitVolumeAccessed, "Action", action, pairs,source);
        }
    }
}
