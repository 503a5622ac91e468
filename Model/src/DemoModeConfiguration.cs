using Newtonsoft.Json;
using System;

namespace Model
{
    public class DemoModeConfiguration
    {
        [JsonProperty]
        public int Version { get; set; }

        [JsonProperty]
        public DemoHearingInstrumentDescriptor DemoHearingInstrumentDescriptor;

        public override string ToString()
        {
            return "(" +
                "Version: " + Version +
                ", DemoHearingInstrumentDescriptor: " + DemoHearingInstrumentDescriptor +
                ")";
        }

        /// <summary>
        /// Loads a demo mode configuration from a JSON string.
        /// </summary>
        /// <param name="demoModeConfigurationJSON">A JSON string to parse.</param>
        /// <returns>A DemoModeConfiguration parsed from the given JSON.</returns>
        public static DemoModeConfiguration LoadDemoModeConfiguration(string demoModeConfigurationJSON)
        {
            // A null or empty descriptor in the JSON makes the following lines throw a
            // NullReferenceException rather than the ArgumentException.
            var config = JsonConvert.DeserializeObject<DemoModeConfiguration>(demoModeConfigurationJSON);
            var hearingInstrumentDescriptor = config.DemoHearingInstrumentDescriptor;
            // The JSON must list exactly 10 programs; the P5 slot is added here, giving 11 entries
            // where list position matches program index (position 4 = P5).
            if (hearingInstrumentDescriptor.DemoProgramDescriptors.Count != 10)
            {
                throw new ArgumentException("Demo mode configuration must contain definitions for all programs except P5 (index 4 not used)");
            }

            // Add dummy entry for P5 right in the middle
            hearingInstrumentDescriptor.DemoProgramDescriptors.Insert(4, new DemoProgramDescriptor { Index = ProgramIndex.NotUsed });
            return config;
        }
    }
}
