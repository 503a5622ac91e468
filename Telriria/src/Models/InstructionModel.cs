/*
 * Describes instruction screens read from JSON: InstructionModel holds groups under "data", and
 * each group has a type, a count and its items. Each InstructionItem names an animation by base
 * image name, duration and repeat count, and holds label keys for its title, text and button. The
 * label keys are turned into display text when the properties are read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Telriria.Models
{

    [Serializable]
    public class InstructionModel
    {
        [JsonProperty(Required = Required.Default, PropertyName = "data")]
        public List<InstructionGroup> GroupList { get; set; }
    }

    [Serializable]
    public class InstructionGroup
    {
        [JsonProperty(Required = Required.Default, PropertyName = "instructionType")]
        public string instructionType { get; set; }
        /// <summary>
        /// instructionCount is kept as delivered and is not checked against the length of
        /// InstructionList.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "instructionCount")]
        public int instructionCount { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "instructionItem")]
        public List<InstructionItem> InstructionList { get; set; }

    }

    [Serializable]
    public class InstructionItem
    {
        private string _Title;
        private string _Description;
        private string _ButtonTitle;

        [JsonProperty(Required = Required.Default, PropertyName = "BaseImageName")]
        public string BaseImageName { get; set; }

        [JsonProperty(Required = Required.Default, PropertyName = "AnimationDuration")]
        public double AnimationDuration { get; set; }

        /// <summary>
        /// The JSON gives a label key; the setter stores the key and every read looks it up through
        /// App.LabelProvider. Because of this, serializing the item writes the looked-up text and
        /// not the key.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "TitleKey")]
        public string Title {
            get { return App.LabelProvider.Get(this._Title); }
            set { this._Title = value; }
        }

        [JsonProperty(Required = Required.Default, PropertyName = "TextKey")]
        public string Description {
            get { return App.LabelProvider.Get(this._Description); }
            set { this._Description = value; }
        }

        [JsonProperty(Required = Required.Default, PropertyName = "ButtonTextKey")]
        public string ButtonTitle {
            get { return App.LabelProvider.Get(this._ButtonTitle); }
            set { this._ButtonTitle = value; }
        }

        /// <summary>
        /// Named RepetitionCount here but filled from the "AnimationRepeatCount" key.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "AnimationRepeatCount")]
        public int RepetitionCount { get; set; }
    }

}
