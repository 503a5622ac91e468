/*
 * Mirrors the hearing system's ambient balance setting into the base balance calculator.
 * UpdateFromSdk reads the minimum, maximum and current balance from the remote control on the UI
 * thread runner, using 0 for any value when no remote control is available. It raises a
 * "BalanceVolume" change on the system only when the current value differs from the cached one.
 * Writing NativeVolume updates the cache and forwards the value to the device, both through the UI
 * thread runner.
 */
using System;
using System.Threading.Tasks;
using Com.Norlebex.Mobilesdk.Menaggio;

namespace Norlebex.Sdk
{
    public class NorlebexBalanceVolumeCalculator : BaseNorlebexBalanceVolumeCalculator
    {
        private int _NativeVolume;

        internal NorlebexBalanceVolumeCalculator(SdkManager.BaseHearingSystem system) : base(system)
        {
        }

        private IMenaggioApi Api => NorlebexManufacturer.Api;

        /// <summary>
        /// Null when System is not an AbstractNorlebexHearingSystem or has no remote control, which
        /// is why each read below falls back to 0.
        /// </summary>
        private IRemoteControl RemoteControl => (System as AbstractNorlebexHearingSystem)?.RemoteControl;
        public Task UpdateFromSdk()
        {

            return SdkManager.UiThreadRunner.Run(() =>
            {
                try
                {
                    _NativeMinVolume = RemoteControl?.AmbientBalanceMin ?? 0;
                    _NativeMaxVolume = RemoteControl?.AmbientBalanceMax ?? 0;
                    int volume = RemoteControl?.AmbientBalance ?? 0;
                    // Comparing with the cache keeps repeated polls quiet: a reading of 5 when 5
                    // is cached raises no event.
                    if (volume != _NativeVolume)
                    {
                        _NativeVolume = volume;
                        System.RaisePropertyChanged("BalanceVolume");
                    }
                }
                catch (Exception e)
                {
                    // Exceptions stop here, so none leaves the lambda passed to the UI thread
                    // runner.
                    SdkManager.LogUtils.SdkLog(this, e);
                }
            });
        }

        protected override int NativeVolume
        {
            get => _NativeVolume;
            set
            {
                SdkManager.UiThreadRunner.Run(() =>
                {
                    _NativeVolume = value;
                    SdkManager.UiThreadRunner.Run(() =>
                    {
                        var remoteControl = RemoteControl;
                        // With no remote control the cached value is still changed, but nothing is
                        // sent to the device.
                        if (remoteControl != null)
                            remoteControl.AmbientBalance = value;
                    });
                });
            }
        }
    }
}
