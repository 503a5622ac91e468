/*
 * Records an edit to a program as one ProgramEdited event, with the edited item as its attribute.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class EditProgram
    {
        /// <summary>
        /// Optional fields default to "N/A", except the source screen, which defaults to
        /// "ProgramOverview"; TrackHelper turns the favorite flag into the ProgramType value.
        /// </summary>
        public static void ProgramEdited(uint environment, uint programID, bool isInFavorite, string attrib, string rename = "N/A", string editLocation = "N/A", string sourceScreen = "ProgramOverview")
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "EnvironmentID", environment.ToString() },
              { "ProgramID", programID.ToString() },
              { "ProgramType", TrackHelper.ProgramType(isInFavorite) },
              { "Rename", rename },
              { "EditLocation", editLocation },
              { "SourceScreen", sourceScreen }
            };
            TrackHelper.Event(EventCategory.ProgramEdited, "Action", attrib, pairs);
        }
    }
}
