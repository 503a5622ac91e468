/*
 * Mirrors one side's hearing aid volume into the base volume calculator. UpdateFromSdk reads the
 * minimum, maximum and this side's current volume on the UI thread runner, falling back to 0 when
 * there is no remote control. It stores the maximum and current values through System.SetProperty
 * under the base class's property names. Setting NativeVolume updates the cached value right away
 * and then sends it to the device on the UI thread runner, where any exception, including one from
 * a missing remote control, is logged.
 */
using System;
using System.Threading.Tasks;
using Com.Norlebex.Mobilesdk.Menaggio;

namespace Norlebex.Sdk
{
    public class NorlebexVolumeCalculator : BaseNorlebexVolumeCalculator
    {
        private int _NativeVolume;

        internal NorlebexVolumeCalculator(bool isLeft, SdkManager.BaseHearingSystem system) : base(isLeft, system)
        {
        }

        private IMenaggioApi api => NorlebexManufacturer.Api;
        private IRemoteControl RemoteControl => (System as AbstractNorlebexHearingSystem)?.RemoteControl;

        public Task UpdateFromSdk()
        {
            return SdkManager.UiThreadRunner.Run(() =>
            {
                try
                {
                    _NativeMinVolume = RemoteControl?.VolumeMin ?? 0;
                    System.SetProperty(ref _NativeMaxVolume, RemoteControl?.VolumeMax ?? 0, PropertyNameMax);
                    // IsLeft picks the side, which is the same mapping the setter uses.
                    int volume = RemoteControl?.GetVolume(IsLeft ? HDSide.Left : HDSide.Right) ?? 0;
                    System.SetProperty(ref _NativeVolume, volume, PropertyName);
                }
                catch (Exception e)
                {
                    SdkManager.LogUtils.SdkLog(this, e);
                }
            });
        }

        protected override int NativeVolume
        {
            get => _NativeVolume;
            set
            {
                // The cache changes before the device write, so after a failed write it holds a
                // value the device lacks until the next UpdateFromSdk.
                System.SetProperty(ref _NativeVolume, value, PropertyName);
                SdkManager.UiThreadRunner.Run(() =>
                {
                    try
                    {
                        RemoteControl.SetVolumeOnSide(IsLeft ? HDSide.Left : HDSide.Right, value);
                    }
                    catch (Exception e)
                    {
                        SdkManager.LogUtils.SdkLog(this, e);
                    }
                });
            }
        }
    }
}
