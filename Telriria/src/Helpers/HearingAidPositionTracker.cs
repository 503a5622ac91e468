/*
 * Records where the hearing system was by saving the phone's location while the system is
 * connected. Start subscribes to pairing state changes: connected starts a repeating timer,
 * disconnected stops it, and each saves a position at once. Each timer tick saves again, or stops
 * the timer if the system is no longer connected.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using LocationManager;
using SdkManager;

namespace Telriria.Helpers
{
    public sealed class HearingAidPositionTracker
    {
        static Lazy<HearingAidPositionTracker> LazyInstance = new Lazy<HearingAidPositionTracker>(() => { return new HearingAidPositionTracker(); });

        public static HearingAidPositionTracker Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        Timer Timer;
        /// <summary>
        /// Read from storage on every access rather than cached, so it follows the latest Save or
        /// Forget.
        /// </summary>
        public HearingAidLocation LastLocation => MyStorageManager.GetHearingAidLocation();
        const int UPDATE_INTERVAL_MINUTES = 15;
        const int MILLISECONDS_IN_A_MINUTE = 60 * 1000;

        private HearingAidPositionTracker()
        {
            Timer = new Timer();
            // 15 × 60 000 = 900 000 ms, a tick every fifteen minutes that repeats because
            // AutoReset is set.
            Timer.Interval = UPDATE_INTERVAL_MINUTES * MILLISECONDS_IN_A_MINUTE;
            Timer.AutoReset = true;
            Timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// If the system is no longer connected, the timer stops and nothing is saved; otherwise
        /// Save runs without being awaited and its result is ignored.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (SDKManagerPairingHelper.Instance.State != SDKManagerPairingHelperState.HearingSystemConnected)
            {
                this.Log("HA is disconnected, stopping the timer");
                Timer.Stop();
                return;
            }

            this.Log("Timer elapsed");
            Save();
        }

        /// <summary>
        /// Returns false without saving when permission is missing, when the lookup throws or gives
        /// null, or when the coordinate is near zero; a lookup exception is only logged.
        /// </summary>
        public async Task<bool> Save()
        {
            if (!TelririaLocationManager.Instance.HasLocationPermissions) return false;

            TelririaLocation location = null;

            try
            {
                location = await TelririaLocationManager.Instance.GetLocationAsync();
            }
            catch (Exception e)
            {
                this.Log($"Error while getting current location: {e}");
            }

            if (location == null) return false;

            var locationToSave = new HearingAidLocation(location.Coordinate);
            if (!locationToSave.IsValidLocation()) return false;

            MyStorageManager.SaveHearingAidLocation(locationToSave);
            this.Log("Position saved!");

            return true;
        }

        public void Forget()
        {
            MyStorageManager.SaveHearingAidLocation(null);
        }

        public void Start()
        {
            // Calls the handler once with the current state so a system already connected starts
            // the timer without waiting for a change. Each app launch calls it: the handler of an
            // earlier launch is taken off first, so the process holds one.
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Instance_HelperStateChanged;
            SDKManagerPairingHelper.Instance.HelperStateChanged += Instance_HelperStateChanged;
            Instance_HelperStateChanged(SDKManagerPairingHelper.Instance.State);
        }

        /// <summary>
        /// Only unsubscribes; a running timer keeps ticking until one of its ticks finds the system
        /// disconnected.
        /// </summary>
        public void Stop()
        {
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Instance_HelperStateChanged;
        }

        private void Instance_HelperStateChanged(SDKManagerPairingHelperState state)
        {
            // Any other state returns here, leaving the timer alone and saving nothing.
            if (!state.In(SDKManagerPairingHelperState.HearingSystemConnected, SDKManagerPairingHelperState.HearingSystemDisconnected)) return;

            if (state == SDKManagerPairingHelperState.HearingSystemConnected)
            {
                this.Log("Timer started");
                Timer.Start();
            }
            else if (state == SDKManagerPairingHelperState.HearingSystemDisconnected)
            {
                this.Log("Timer Stopped");
                Timer.Stop();
            }

            // Runs for both states, so connecting records a position at once and disconnecting
            // records the last place; it is not awaited.
            Save();
        }
    }
}
