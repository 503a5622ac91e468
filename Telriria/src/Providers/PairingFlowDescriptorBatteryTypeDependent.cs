/*
 * Lets a pairing screen carry separate Rechargeable and Replaceable variants and chooses between
 * them for each property from the battery type reported by BatteryTypeConnectionHelper. Each
 * getter returns the matching variant's value when that variant exists and the value is non-null,
 * and otherwise the value set on this object. The setters always write to this object.
 */
using Telriria.Helpers;
using SdkManager;

namespace Telriria.Providers
{
    public class PairingFlowDescriptorBatteryTypeDependent : PairingFlowDescriptor
    {
        public PairingFlowDescriptor Rechargeable { get; set; }
        public PairingFlowDescriptor Replaceable { get; set; }


        /// <summary>
        /// Read on every access, so the chosen variant follows the current battery type rather than
        /// the type at load time.
        /// </summary>
        private BatteryType BatteryType => BatteryTypeConnectionHelper.Instance.batteryType;
        /// <summary>
        /// A Disposable battery selects the Replaceable variant.
        /// </summary>
        private bool ShouldUseReplaceable => BatteryType == BatteryType.Disposable && Replaceable != null;
        private bool ShouldUseRechargeable => BatteryType == BatteryType.Rechargeable && Rechargeable != null;

        public override string TitleKey
        {
            get
            {
                // Example: with a Rechargeable battery and Rechargeable.TitleKey null, the
                // Replaceable check is false, so the base TitleKey is returned. A battery type
                // other than Rechargeable or Disposable always gives the base value.
                if(ShouldUseRechargeable)
                    if(Rechargeable?.TitleKey != null)
                        return Rechargeable.TitleKey;
                if(ShouldUseReplaceable)
                    if(Replaceable?.TitleKey != null)
                        return Replaceable.TitleKey;

                return base.TitleKey;
            }

            set => base.TitleKey = value;
        }

        public override string DescriptionKey
        {
            get
            {
                if(ShouldUseRechargeable)
                    if(Rechargeable?.DescriptionKey != null)
                        return Rechargeable.DescriptionKey;
                if(ShouldUseReplaceable)
                    if(Replaceable?.DescriptionKey != null)
                        return Replaceable.DescriptionKey;

                return base.DescriptionKey;
            }

            set => base.DescriptionKey = value;
        }

        public override string ButtonTextKey
        {
            get
            {
                if(ShouldUseRechargeable)
                    if(Rechargeable?.ButtonTextKey != null)
                        return Rechargeable.ButtonTextKey;
                if(ShouldUseReplaceable)
                    if(Replaceable?.ButtonTextKey != null)
                        return Replaceable.ButtonTextKey;

                return base.ButtonTextKey;
            }

            set => base.ButtonTextKey = value;
        }

        public override Telriria.Models.AnimatorDescriptor Animation
        {
            get
            {
                if(ShouldUseRechargeable)
                    if(Rechargeable?.Animation != null)
                        return Rechargeable.Animation;
                if(ShouldUseReplaceable)
                    if(Replaceable?.Animation != null)
                        return Replaceable.Animation;

                return base.Animation;
            }

            set => base.Animation = value;
        }
    }
}
