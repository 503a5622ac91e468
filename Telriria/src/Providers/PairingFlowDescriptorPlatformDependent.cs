/*
 * Adds an Android variant on top of the battery-type choice: each property returns the Android
 * variant's value when it is non-null, and otherwise the value this object resolves for the
 * current battery type.
 */
using Telriria.Models;

namespace Telriria.Providers
{
    public class PairingFlowDescriptorPlatformDependent : PairingFlowDescriptorBatteryTypeDependent
    {
        public PairingFlowDescriptorBatteryTypeDependent Android { get; set; }
        public PairingFlowDescriptorBatteryTypeDependent iOS { get; set; }

        public override string TitleKey
        {
            get
            {
                // Android is itself battery-type dependent, so its TitleKey already reflects the
                // battery type. The fallback works property by property, so an Android variant
                // with only TitleKey set still takes its description and button from this object.
                if(this.Android?.TitleKey != null)
                    return this.Android.TitleKey;

                return base.TitleKey;
            }

            set => base.TitleKey = value;
        }

        public override string DescriptionKey
        {
            get
            {
                if(this.Android?.DescriptionKey != null)
                    return this.Android.DescriptionKey;

                return base.DescriptionKey;
            }

            set => base.DescriptionKey = value;
        }

        public override string ButtonTextKey
        {
            get
            {
                if(this.Android?.ButtonTextKey != null)
                    return this.Android.ButtonTextKey;

                return base.ButtonTextKey;
            }

            set => base.ButtonTextKey = value;
        }

        public override Telriria.Models.AnimatorDescriptor Animation
        {
            get
            {
                if(this.Android?.Animation != null)
                    return this.Android.Animation;

                return base.Animation;
            }

            set => base.Animation = value;
        }
    }
}
