/*
 * Records a favorite being added as one event under "Action", sending the environment, program,
 * name, location and auto-activation location as data pairs.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class FavoriteTracker
    {
        public static void FavoriteAdded(uint environment, uint programID, string attrib, string name = "N/A", string autoActivate = "N/A", string locationAdded = "N/A", bool sourceScreen = false)
        {
            // The bool picks the screen name: false gives "SoundEnhancer" and true gives
            // "ProgramEditor", so the default reports "SoundEnhancer".
            string source_screen = !sourceScreen ? "SoundEnhancer" : "ProgramEditor";

            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
                { "Environment", environment.ToString() },
                { "Program", programID.ToString() },
                { "Name", name },
                { "LocationAdded", locationAdded },
                { "AutoActivationFavoriteLocation", autoActivate },
                { "SourceScreen", source_screen }
            };

            TrackHelper.Event(EventCategory.Favorites, "Action", attrib, pairs);
        }
    }
}
