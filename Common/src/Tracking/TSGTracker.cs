/*
 * Reports TSG edits. Each public setter fills only its own one or two fields and routes through
 * TSGEdited, which sends every field with "N/A" where unused. All TSG events therefore share one
 * set of keys.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class TSGTracker
    {
        public static void SetNatucyveZo(uint programID, uint environment, string natucyveZo)
        {
            TSGEdited(programID, environment, "Nature Sounds", natucyveZos:natucyveZo);
        }

        public static void SetSoundVariation(uint  programID, uint  environment, string soundVariation)
        {
            TSGEdited(programID, environment, "Sound Variation", soundVariation:soundVariation);
        }

        /// <summary>
        /// Low and high cutoffs both use the attribute "Range", and whichever of RangeLow or
        /// RangeHigh is not "N/A" tells them apart. For example, a low cutoff of "500" sends
        /// RangeLow "500" and RangeHigh "N/A".
        /// </summary>
        public static void SetLowCutoffFrequency(uint programID, uint  environment, string cutOff, string type)
        {
            TSGEdited(programID, environment, "Range",rangeLow: cutOff, contextType: type );
        }

        public static void SetHighCutoffFrequency(uint  programID, uint environment, string cutOff, string type)
        {
            TSGEdited(programID, environment, "Range",rangeHigh: cutOff, contextType: type);
        }

        /// <summary>
        /// natucyveZos is sent under the key "NatucyveZos", and contextType under "Type".
        /// </summary>
        private static void TSGEdited(uint  programID, uint environment, string action, string rangeLow="N/A", string rangeHigh="N/A", string soundVariation="N/A",string natucyveZos="N/A",string contextType="N/A")
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "ProgramIndex", programID.ToString() },
              { "EnvironmentID", environment.ToString() },
              { "RangeLow", rangeLow },        
              { "RangeHigh", rangeHigh },
              { "SoundVariation",soundVariation},
              { "NatucyveZos",natucyveZos},
              { "Type",contextType }
            };

            TrackHelper.Event(EventCategory.TSGEdited, "Action", action, pairs);
        }
    }
}
