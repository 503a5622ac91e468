/*
 * Reports left and right signal strength as the native RSSI percentage of each side. Each side's
 * RSSI update event becomes a property-change notification for Left or Right, so listeners re-read
 * the value. StartListening and StopListening attach and detach the same handlers.
 */
using SdkManager;
using Model;
using SdkManager.Mvvm;

namespace Dranoza.Sdk
{
    public class GnSignalStrenght : SignalStrenght
    {
        internal GnHearingSystem GnDevice => this.System as GnHearingSystem;

        public override bool HasStrenght => true;

        internal GnSignalStrenght(SdkManager.IHearingSystem system) : base(system)
        {
        }

        public override int Left
        {
            get
            {
                return GnDevice.HearingSystem.HILeft.RSSI.CurrentValuePercent;
            }
        }

        public override int Right
        {
            get
            {
                return GnDevice.HearingSystem.HIRight.RSSI.CurrentValuePercent;
            }
        }

        protected override void StartListening()
        {
            GnDevice.HearingSystem.HILeft.RSSIUpdated += HILeft_RSSIUpdated;
            GnDevice.HearingSystem.HIRight.RSSIUpdated += HIRight_RSSIUpdated;
        }

        protected override void StopListening()
        {
            // Returns quietly when the system or a side is already gone, detaching only from the
            // sides still present.
            if (GnDevice?.HearingSystem == null)
                return;

            if (GnDevice.HearingSystem.HILeft != null)
                GnDevice.HearingSystem.HILeft.RSSIUpdated -= HILeft_RSSIUpdated;
            
            if (GnDevice.HearingSystem.HIRight != null)
                GnDevice.HearingSystem.HIRight.RSSIUpdated -= HIRight_RSSIUpdated;
        }

        void HILeft_RSSIUpdated(object sender, RSSIUpdatedEventArgs e)
        {
            // The name must match the property name exactly for listeners to re-read Left.
            RaisePropertyChanged("Left");
        }

        void HIRight_RSSIUpdated(object sender, RSSIUpdatedEventArgs e)
        {
            RaisePropertyChanged("Right");
        }
    }
}
