/*
 * Holds one demo hearing instrument as read from JSON by Newtonsoft: its identity fields, a
 * default attenuation and its list of program slots, plus a readable dump of all of them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Model
{
    public class DemoHearingInstrumentDescriptor
    {
        [JsonProperty]
        public string ModelNumber { get; set; } = "";

        [JsonProperty]
        public uint DeviceId { get; set; }
        [JsonProperty]
        public string DeviceName { get; set; } = "";

        /// <summary>
        /// Used when the JSON leaves the field out; as a byte it can range from 0 to 255.
        /// </summary>
        [JsonProperty]
        public byte DefaultAttenuation { get; set; } = 170;

        /// <summary>
        /// A public field, not a property; after LoadDemoModeConfiguration it holds 11 entries,
        /// with a NotUsed placeholder at index 4.
        /// </summary>
        [JsonProperty]
        public List<DemoProgramDescriptor> DemoProgramDescriptors;

        /// <summary>
        /// String representation of this object.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return "("
                + "ModelNumber: '" + ModelNumber + "'"
                + ", DeviceId: " + DeviceId
                + ", DeviceName: '" + DeviceName + "'"
                + ", DefaultAttenuation: " + DefaultAttenuation
                + ", DemoProgramDescriptors: " + string.Join(", ", DemoProgramDescriptors)
                + ")";
        }
    }
}
