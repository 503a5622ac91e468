/*
 * Model for a label file: a version, a language and a label table.
 */
namespace SettingsProviderLib.Models
{
    using System.Collections.Generic;

    public class LabelCollection
    {
        public int Version { get; set; }

        public string Language { get; set; }

        public Dictionary<string, string> Labels { get; set; }
    }
}
