/*
 * Concrete manufacturer that owns the one SDK API object, shared through the static Api property
 * that the scanner and pairer read.
 */
using System;
using SdkManager;

namespace Norlebex.Sdk
{
    using System.Threading.Tasks;
    using System.Linq;
    using Com.Norlebex.Mobilesdk.Menaggio;
    using SdkManager;
    
    public class NorlebexManufacturer : BaseNorlebexManufacturer
    {
        internal static IMenaggioApi Api { get; private set; }

        /// <summary>
        /// Runs the base setup every time, but creates the API only once, on the UI thread with a
        /// main-looper handler. It then looks for the first paired left and right device. If either
        /// exists, they become the old paired device; otherwise that stays null.
        /// </summary>
        internal override async Task Init()
        {
            await base.Init();

            if (Api != null)
                return;

            await UiThreadRunner.Run(() => {
                LogUtils.SdkLog(this, "Getting NorlebexApi");
                var context = Android.App.Application.Context;
                Api = Norlebex.GetSdkApi(context, new Android.OS.Handler(Android.OS.Looper.MainLooper));
                var left = Api.PairedDevices?.OfType<IMenaggioApiPairedDeviceInfo>()
                    .FirstOrDefault(item => item.Side == HDSide.Left);
                var leftExists = left != null;
                var right = Api.PairedDevices?.OfType<IMenaggioApiPairedDeviceInfo>()
                    .FirstOrDefault(item => item.Side == HDSide.Right);
                var rightExists = right != null;
                _OldPairedDevice = leftExists || rightExists ? new PairedHearingSystem(left, right) : null;
            });
        }

        internal override void InternalForgetPairedDeviceFromSdk() {
            UiThreadRunner.Run(() => {
                try {
                    Api.RemoveAllPairings();
                }
                catch (Exception ex) {
                    LogUtils.SdkLog(this, ex);
                }
            });
        }

        /// <summary>
        /// Creates one instance and registers it with the shared Manufacturer registry.
        /// </summary>
        public static void Register() {
            Manufacturer.Register(new NorlebexManufacturer());
        }
    }
}
