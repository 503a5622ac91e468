/*
 * Registers the vendor manufacturer with the shared manager and adapts its controller for
 * activation, the persisted pair and scanning. InternalInit awaits ActivatorAsync, which activates
 * the controller on the UI thread and then blocks a pool thread until an activation callback
 * reports the outcome. The static Api property is the one access point to the vendor controller
 * that the scanner and pairer also call. OldPairedDevice wraps the controller's persisted pair on
 * first successful read and caches it.
 */
using System;
using Com.Belmerex.Sdk;
using SdkManager;
using System.Threading.Tasks;
using Android.App;
using System.Threading;
using Com.Belmerex.Sdk.Listeners;
using Android.Runtime;
using Com.Belmerex.Sdk.Modules;
using Com.Belmerex.Blegenericmodule.Ble;
using Belmerex.Sdk.Shared;

namespace Belmerex.Sdk
{
    public class BelmerexManufacturer : BaseBelmerexManufacturer
    {
        private ActivatorAsync Activator;
        private IHearingSystem _OldPairedDevice;
        /// <summary>
        /// Created on first DeviceScanner access; every later access returns that single scanner
        /// instance.
        /// </summary>
        private Lazy<BelmerexHearingDeviceScanner> LazyScanner = new Lazy<BelmerexHearingDeviceScanner>(() =>
        {
            return new BelmerexHearingDeviceScanner();
        });

        internal BelmerexManufacturer()
        {
            Activator = new ActivatorAsync();
        }

        /// <summary>
        /// Each read fetches the controller from the vendor SDK rather than storing it in this
        /// class.
        /// </summary>
        internal static IHearingAidController Api
        {
            get
            {
                return SDK.HearingAidController;
            }
        }

        public override MfiType MfiSupportType
        {
            get
            {
                return MfiType.NONE;
            }
        }

        public override IHearingDeviceScanner DeviceScanner => LazyScanner.Value;

        public static void Register()
        {
            Manufacturer.Register(new BelmerexManufacturer());
        }

        internal override async Task<ActivationState> InternalInit()
        {
            var activation = await Activator.InitAsync()
;
            return activation;
        }

        internal override IHearingSystem OldPairedDevice
        {
            get
            {
                // The value is cached only once it is non-null; if no pair is persisted or the
                // read throws, the next access tries again.
                if (_OldPairedDevice == null)
                {
                    try
                    {
                        if (Api.PersistedHearingAidPair != null)
                        {
                            _OldPairedDevice = new BelmerexHearingSystem(Api.PersistedHearingAidPair);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtils.SdkLog(this, $"Error while getting PersistedHearingAidPair:\n{ex}");
                    }
                }
                return _OldPairedDevice;
            }
        }

        internal override void InternalForgetPairedDeviceFromSdk()
        {
            try
            {
                // Failures are logged and swallowed, so the caller cannot tell whether the
                // persisted pair was actually removed.
                Api.RemovePersistedHearingAidPair();
            }
            catch (Exception ex)
            {
                LogUtils.SdkLog(this, $"Error while removing Persisted HearingAidPair \n {ex}");
            }
        }

        class ActivatorAsync : Java.Lang.Object, IActivationListener
        {
            /// <summary>
            /// Mre and State are shared between the waiting worker thread and the activation
            /// callbacks, which may run on other threads.
            /// </summary>
            ManualResetEvent Mre;
            ActivationState State;
            public void ControllerActivated(IHearingAidController controller)
            {
                State = ActivationState.Activated;
                LogUtils.SdkLog(this, $"Activating Belmerex: Task Restored - Activated");
                // The null-conditional Set tolerates a callback arriving before any InitAsync has
                // created the event.
                Mre?.Set();
            }

            public void ControllerDeactivated(IHearingAidController controller, SDKError error)
            {
                State = ActivationState.Deactivated;
                LogUtils.SdkLog(this, $"Activating Belmerex: Deactivated\n{error}");
                Mre?.Set();
            }

            public void ControllerFailedToActivate(IHearingAidController controller, SDKError error)
            {
                State = ActivationState.Failed;
                LogUtils.SdkLog(this, $"Activating Belmerex: Activation failed\n{error}");
                Mre?.Set();
            }

            public async Task<ActivationState> InitAsync()
            {
                var activation = await Task.Run(() =>
                {
                    // A new event is created on every InitAsync, so each activation attempt waits
                    // only for callbacks that set this event.
                    Mre = new ManualResetEvent(false);
                    LogUtils.SdkLog(this, "Activating Belmerex: Task Start");
                    State = ActivationState.Activating;
                    try
                    {
                        // Listener registration and Activate are sent to the UI thread, while this
                        // worker thread continues on to the wait below.
                        UiThreadRunner.Run(() =>
                        {
                            Api.SetActivationListener(this);
                            Api.SetLoggingListener(new BelmerexLogger());
                            Api.Activate(Application.Context);
                        });
                    }
                    catch (Exception ex)
                    {
                        LogUtils.SdkLog(this, ex);
                        // If setup throws here, the event is set, so the wait below returns at
                        // once with State Failed.
                        Mre?.Set();
                        State = ActivationState.Failed;
                    }

                    LogUtils.SdkLog(this, "Activating Belmerex: Task Wait");
                    // The wait has no timeout, so the pool thread stays blocked until one of the
                    // three callbacks sets the event; the returned State is whatever the last
                    // callback wrote.
                    Mre.WaitOne();

                    return State;
                });

                return activation;
            }
        }
    }
}
