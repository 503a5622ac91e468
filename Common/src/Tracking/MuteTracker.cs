/*
 * Reports a mute or unmute under "Activity", with side, program, environment, device type and
 * program type as data. Unlike most trackers it passes a fifth argument to TrackHelper.Event, the
 * source dimension, which defaults to "SmartPhone"; WatchTracker passes "Watch" instead.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class MuteTracker
    {
        public static void VolumeMuted(string side, bool muted, uint environment, int programID, bool isInFavorite, string deviceType, string sourceDimension = "SmartPhone")
        {
            string action = muted ? "Mute" : "UnMute";

            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Side", side },
              { "ProgramIndex", programID.ToString() },
              { "EnvironmentID", environment.ToString() },
              { "StreamerType", deviceType },
              { "ProgramType", TrackHelper.ProgramType(isInFavorite) }
            };
            TrackHelper.Event(EventCategory.VolumeMuted, "Activity", action, pairs, sourceDimension);
        }
    }
}
