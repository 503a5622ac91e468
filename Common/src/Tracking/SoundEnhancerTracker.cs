/*
 * Reports sound enhancer accesses and edits. Every edit path goes through SoundEnhancerEdited,
 * which always sends the full set of band and feature fields. Fields not involved are filled with
 * "N/A", so every edit event has the same keys. The source dimension defaults to "SmartPhone", and
 * WatchTracker overrides it with "Watch".
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class SoundEnhancerTracker
    {      
        public static void Accessed(uint environment, uint programID, bool isInFavorite)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "ProgramIndex", programID.ToString() },
              { "EnvironmentID", environment.ToString() },
              { "ProgramType", TrackHelper.ProgramType(isInFavorite) }
            };
            // The activity type is passed as null here, while edits use "Activity".
            TrackHelper.Event(EventCategory.SoundEnhancerAccessed, null, "Accessed", pairs);
        }
        
        /// <summary>
        /// Reports at most one band per call, checking bass, then middle, then treble, and sending
        /// only the first band whose value changed. For example, bass 2→2, middle 1→3 and treble
        /// 0→5 send only a "Middle" event; if nothing changed, no event is sent.
        /// </summary>
        public static void GainChange(int oldBass, int newBass, int oldMiddle, int newMiddle, int oldTrebble, int newTrebble, uint programID, uint environment, bool isInFavorite, string sourceDimension = "SmartPhone")
        {           
            if (oldBass != newBass)
            {
                string action = TrackHelper.IncreaseDecrease(oldBass, newBass);
                // The action reaches the bassAction parameter by position.
                SoundEnhancerEdited(programID, environment, "Bass", isInFavorite, action, sourceDimension: sourceDimension);
            }
            else if (oldMiddle != newMiddle)
            {
                string action = TrackHelper.IncreaseDecrease(oldMiddle, newMiddle);
                SoundEnhancerEdited(programID, environment, "Middle", isInFavorite, middleAction: action, sourceDimension: sourceDimension);
            }
            else if (oldTrebble != newTrebble)
            {
                string action = TrackHelper.IncreaseDecrease(oldTrebble, newTrebble);
                // The attribute is spelled "Treble", while the data key is "Trebble".
                SoundEnhancerEdited(programID, environment, "Treble", isInFavorite, trebbleAction: action, sourceDimension: sourceDimension);
            }
        }
        
        public static void NoiseChanged(string noiseSetting, uint environment, uint programID, bool isInFavorite, string sourceDimension = "SmartPhone")
        {
            SoundEnhancerEdited(programID, environment, "NoiseReduction", isInFavorite, noiseReduction: noiseSetting, sourceDimension: sourceDimension);
        }
        
        public static void SpeechFocusChanged(string speechSetting, uint environment, uint programID, bool isInFavorite, string sourceDimension = "SmartPhone")
        {
            SoundEnhancerEdited(programID, environment, "SpeechFocus", isInFavorite, speechFocus: speechSetting, sourceDimension: sourceDimension);
        }
        
        public static void WindReductionChanged(string windSetting, uint environment, uint programID, bool isInFavorite, string sourceDimension = "SmartPhone")
        {
            SoundEnhancerEdited(programID, environment, "WindNoiseReduction", isInFavorite, windReduction: windSetting, sourceDimension: sourceDimension);
        }

        /// <summary>
        /// A reset carries no per-feature values, so all of them are "N/A".
        /// </summary>
        public static void Reset(uint environment, uint programID, bool isInFavorite)
        {
            SoundEnhancerEdited(programID, environment, "Reset", isInFavorite);
        }

        /// <summary>
        /// Can also be called directly with several fields set at once. attrib names what changed,
        /// and TrackHelper turns the favorite flag into ProgramType.
        /// </summary>
        public static void SoundEnhancerEdited(uint programID, uint environment, string attrib, bool isInFavorite, string bassAction = "N/A", string middleAction = "N/A", string trebbleAction = "N/A", string noiseReduction = "N/A", string speechFocus = "N/A", string windReduction = "N/A", string sourceDimension = "SmartPhone")
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "ProgramIndex", programID.ToString() },
              { "EnvironmentID", environment.ToString() },
              { "Bass", bassAction },
              { "Middle", middleAction },
              { "Trebble", trebbleAction },
              { "NoiseReduction", noiseReduction },
              { "SpeechFocus", speechFocus },
              { "WindNoiseReduction", windReduction },
              { "ProgramType", TrackHelper.ProgramType(isInFavorite) }
            };           
            
            TrackHelper.Event(EventCategory.SoundEnhancerEdited, "Activity", attrib, pairs, sourceDimension);
        }
    }
}
