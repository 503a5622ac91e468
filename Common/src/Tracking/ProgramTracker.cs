/*
 * Records a program change as a SelectProgram event with activity type "Method", the caller's
 * origin as the attribute, and a three-entry label.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class ProgramTracker
    {
        public static void ChangedProgram(int index, uint environment, string originated, bool isInFavorite, string sourceDimension = TrackHelper.CustomDimensionValueSmartPhone)
        {
            // For index 2, environment 5 and a favorite program, the label is ProgramIndex "2",
            // EnvironmentID "5" and ProgramType "Favorite".
            var label = new Dictionary<string, string>
            {
                { "ProgramIndex", index.ToString() },
                { "EnvironmentID", environment.ToString() },
                { "ProgramType", TrackHelper.ProgramType(isInFavorite) }
            };

            TrackHelper.Event(EventCategory.SelectProgram, "Method", originated, label, sourceDimension);
        }
    }
}
