/*
 * Maps one volume control, chosen by side and by streamer versus microphone, onto the base
 * calculator's native volume. Each read and write resolves the instrument for that side and uses
 * its device volume for the streamer control or its microphone volume otherwise. Each write raises
 * a property change on the system under the control's property name.
 */
using SdkManager;

namespace Dranoza.Sdk
{
    public class GnVolumeCalculator : BaseVolumeCalculator
    {
        readonly string PropertyName;

        readonly bool IsLeft;
        readonly bool IsStreamer;

        internal GnVolumeCalculator(bool isLeft, bool isStreamer, GnHearingSystem system) : base(system)
        {
            IsLeft = isLeft;
            IsStreamer = isStreamer;

            if (IsStreamer)
            {
                PropertyName = IsLeft ? "StreamerLeftVolume" : "StreamerRightVolume";
                Tag = IsLeft ? "StreamerLeft" : "StreamerRight";
            }
            else
            {
                PropertyName = IsLeft ? "LeftVolume" : "RightVolume";
                Tag = IsLeft ? "VolumeLeft" : "VolumeRight";
            }
        }

        internal Model.IHearingInstrument Instrument
        {
            get
            {
                var gnSystem = this.System as GnHearingSystem;
                // Resolved on every access, so it follows the system's current left or right
                // instrument.
                return IsLeft ? gnSystem.HearingSystem?.HILeft : gnSystem.HearingSystem?.HIRight;
            }
        }

        internal Model.Volume Volume
        {
            get
            {
                return IsStreamer ? Instrument.DeviceVolume : Instrument.MicrophoneVolume ;
            }
            set
            {
                if (IsStreamer)
                    Instrument.DeviceVolume = value;
                else
                    Instrument.MicrophoneVolume = value;
            }
        }

        protected override int NativeVolume
        {
            get
            {
                return Volume.CurrentVolume;
            }
            set
            {
                // The volume is read, changed and assigned back through the Volume setter, which
                // writes it to the instrument property.
                var volume = Volume;
                volume.CurrentVolume = (byte)value;
                Volume = volume;

                this.System.RaisePropertyChanged(PropertyName);
            }
        }

        protected override int NativeMinVolume
        {
            get
            {
                // The native range is 1 to 255, which fits the byte cast in the setter.
                return 1;
            }
        }

        protected override int NativeMaxVolume
        {
            get
            {
                return 255;
            }
        }
    }
}
