/*
 * Reads and writes one side's main or streaming volume for the base volume calculator, taking the
 * current value and range from the Api's Safe getters and sending new values to the SDK on a
 * background thread.
 */
using System.Threading.Tasks;
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using HearingAidSide = Com.Belmerex.Sdk.Modules.HearingAidSide;

namespace Belmerex.Sdk
{
    public class BelmerexVolumeCalculator : BaseBelmerexVolumeCalculator
    {
        internal BelmerexVolumeCalculator(bool isLeft, bool isStreamer, BaseHearingSystem system) : base (isLeft, isStreamer, system){ }

        private HearingAidSide Side =>
            (IsLeft) ? HearingAidSide.Left : HearingAidSide.Right;

        private IntRange Range =>
            (IsStreamer) ?
                BelmerexManufacturer.Api.GetStreamingVolumeRangeForSideSafe(Side) :
                BelmerexManufacturer.Api.GetMainVolumeRangeForSideSafe(Side);

        protected override int NativeVolume
        {
            get => (IsStreamer)? (int)BelmerexManufacturer.Api.GetStreamingVolumeForSideSafe(Side) : (int)BelmerexManufacturer.Api.GetMainVolumeForSideSafe(Side);
            set
            {
                // Fire-and-forget: PropertyChanged is raised only after the SDK set call returns,
                // and an exception is only logged.
                Task.Run(() => {
                    try
                    {
                        if (IsStreamer) BelmerexManufacturer.Api.SetStreamingVolumeForSide(Side, value);
                        else BelmerexManufacturer.Api.SetMainVolumeForSide(Side, value);
                        System.RaisePropertyChanged(PropertyName);
                    }
                    catch (System.Exception ex)
                    {
                        LogUtils.SdkLog(this, ex);
                    }
                });
            }
        }

        /// <summary>
        /// When no range is available, both the minimum and the maximum are 0.
        /// </summary>
        protected override int NativeMinVolume => Range?.Min ?? 0;
        protected override int NativeMaxVolume => Range?.Max ?? 0;
    }
}
