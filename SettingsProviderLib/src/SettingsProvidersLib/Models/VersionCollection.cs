/*
 * Holds version entries that VersionDescriptorDictConverter parses from a JSON array into a
 * dictionary keyed by DBKey.
 */
namespace SettingsProvidersLib.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class VersionCollection
    {
        public VersionCollection()
        {
        }

        [JsonConverter(typeof(VersionDescriptorDictConverter))]
        public Dictionary<string, VersionDescriptor> Images { get; set; }
    }
}
