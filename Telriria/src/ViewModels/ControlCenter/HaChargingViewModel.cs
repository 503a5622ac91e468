/*
 * Drives the charging screen for rechargeable hearing aids, choosing single-device or couple texts
 * from IsCouple. Init runs the shared base setup. On the control-center page it also listens to
 * the paired device, so the page closes itself as soon as charging is no longer reported, and
 * DetachEvents removes that listener.
 */
using System;
using System.ComponentModel;
using Telriria.Helpers;
using SdkManager;

namespace Telriria.ViewModels.ControlCenter
{
    public class HaChargingViewModel : RechargeableBaseViewModel
    {

        /// <summary>
        /// Set by the view and invoked to close the page when charging ends.
        /// </summary>
        public Action closePage;

        public string TitleText { get => LabelProvider.Get("CC_34"); }
        public string TextDescription
        {
            get
            {
                if (IsCouple)
                {
                    return LabelProvider.Get("CC_35");
                }
                return LabelProvider.Get("CC_36");
            }
        }
        /// <summary>
        /// Side labels exist only for a couple; a single device gets null.
        /// </summary>
        public string TextLeft { get => IsCouple ? LabelProvider.Get("FMA_03") : null; }
        public string TextRight { get => IsCouple ? LabelProvider.Get("FMA_04") : null; }
        public string TextHomepage
        {
            get
            {
                if (IsCouple)
                {
                    return LabelProvider.Get("HP_15");
                }
                return LabelProvider.Get("HP_14");
            }
        }
        public string ButtonText => LabelProvider.Get("BA_57");

        public void Init(PageType pageType)
        {
            Init();
            if (pageType == PageType.ControlCenter)
            {
                Title = LabelProvider.Get("CC_00");

                var pairedDevice = SDKManager.Instance.PairedDevice;
                if (pairedDevice != null)
                {
                    pairedDevice.PropertyChanged += PairedDevice_PropertyChanged;
                }
            }
        }

        private void PairedDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change acts as a trigger. The handler unsubscribes itself after
            // closing, so closePage fires once per subscription.
            if (!IsCharging)
            {
                closePage?.Invoke();
                SDKManager.Instance.PairedDevice.PropertyChanged -= PairedDevice_PropertyChanged;
            }
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();
            var pairedDevice = SDKManager.Instance.PairedDevice;
            if (pairedDevice != null)
            {
                pairedDevice.PropertyChanged -= PairedDevice_PropertyChanged;
            }
        }
    }
}
