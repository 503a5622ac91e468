using Newtonsoft.Json.Linq;
using System.Linq;

namespace Model
{  
    /// <summary>
    /// Get hearing instruments information about Tinnitus, Sound Enhancer, Brand from Json.
    /// </summary>
    public static class HearingInstrumentCheckerJSON
    {
        /// <summary>
        /// Hearing instrument entity from Json descriptor
        /// </summary>
        public static Connectivity HearingInstrumentCheckerData { get; set; }

        /// <summary>
        /// Method to load Hearing instrument json
        /// </summary>
        /// <returns>void</returns>
        public static void LoadHearingInstrumentCheckerJson(Connectivity JSON)
        {
            // The checker reads this static on every call, so it must be set before any
            // HearingInstrumentCheckerBase check runs; replacing it changes the results for all
            // checker instances at once.
            HearingInstrumentCheckerData = JSON;
        }     
    }
}
