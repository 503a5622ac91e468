/*
 * Describes one program slot of a demo instrument as read from JSON, with its fitting state, input
 * mode, category, accessory type and a free-form feature map, and renders it as text for
 * diagnostics.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Model
{
    public class DemoProgramDescriptor
    {
        [JsonProperty]
        public ProgramIndex Index { get; set; }

        [JsonProperty]
        public bool IsFitted { get; set; }

        [JsonProperty]
        public uint EnvironmentId { get; set; }

        [JsonProperty]
        public ProgramInputMode InputMode { get; set; }

        /// <summary>
        /// These defaults apply when the JSON leaves the fields out, and also to the NotUsed
        /// placeholder that LoadDemoModeConfiguration inserts at index 4.
        /// </summary>
        [JsonProperty]
        public string Name { get; set; } = "N/A";

        [JsonProperty]
        public ProgramCategory Category { get; set; } = ProgramCategory.NoDevice;

        /// <summary>
        /// Stays null when the JSON has no such key, and the placeholder never sets it; ToString
        /// handles that case.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, string> StandardFeatures;

        [JsonProperty]
        public ProgramAccessoryType AccessoryType { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            sb.Append("Index: " + Index + ", IsFitted: " + IsFitted + ", EnvironmentId: " + EnvironmentId + ", InputMode: " + InputMode + ", Name: '" + Name + "', Category: " + Category + ", AccessoryType: " + AccessoryType);
            sb.Append(", StandardFeatures: ");
            // A null map prints as null and an empty map as {}; two entries print as {'a'='1',
            // 'b'='2'}.
            if (StandardFeatures != null)
            {
                sb.Append("{");
                sb.Append(string.Join(", ", StandardFeatures.Select(kv => string.Format("'{0}'='{1}'", kv.Key, kv.Value))));
                sb.Append("}");
            }
            else
            {
                sb.Append("null");
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
}
