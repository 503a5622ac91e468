/*
 * Watches the paired hearing system and, once a connection is lost with Failed, keeps calling the
 * pairing helper's connect with a growing delay until a Connected event arrives. Start and Stop
 * attach and detach the state handler. IsDisconnected ensures that a run of Failed events starts
 * only one retry chain. The delay starts at 10 s, doubles with each attempt and stops growing at
 * 12 minutes.
 */
using System;
using System.Threading;
using SdkManager;
using System.Timers;

namespace Telriria.Helpers
{
    /// <summary>
    /// Class that supervise if the app is connected to the HearingAid device.
    /// If it doesn't it reconnects after some time.
    /// </summary>
    public class SuperviseConnectionManager
    {
        #region SuperviseConnectionManager

        public static SuperviseConnectionManager Instance { get; } = new SuperviseConnectionManager();

        public void Start() 
        {
            if (SDKManager.Instance.PairedDevice == null) 
                return;
            
            SDKManager.Instance.PairedDevice.OnConnectionStateChanged += AidDevice_OnConnectionStateChanged;
            // Anything other than Connected counts as disconnected here, so a Failed arriving
            // before the first Connected starts no retries.
            IsDisconnected = SDKManager.Instance.PairedDevice.ConnectionState != ConnectionState.Connected;
        }

        public void Stop()
        {
            if (SDKManager.Instance.PairedDevice == null)
                return;
            
            SDKManager.Instance.PairedDevice.OnConnectionStateChanged -= AidDevice_OnConnectionStateChanged;
        }

        /// <summary>
        /// True only while a retry countdown runs; between the timer's Stop in Elapsed and the next
        /// Start it reads false.
        /// </summary>
        public bool ConnectionInProgress => connectionRetryTimer != null && connectionRetryTimer.Enabled;

        public bool Aborted { get; private set; } = false;

        private System.Timers.Timer connectionRetryTimer;

        private bool IsDisconnected { get; set; }

        void AidDevice_OnConnectionStateChanged(SdkManager.IHearingSystem arg1, ConnectionState arg2)
        {
            this.Log("CONNECTIONSTATECHANGED: " + arg2.ToString() + " >> IsDisconnected: " + IsDisconnected);
            switch (arg2)
            {
                case SdkManager.ConnectionState.Connected:
                    IsDisconnected = false;
                    ResetConnectionRetry();
                    break;
                case SdkManager.ConnectionState.Failed:
                    // Only the first Failed after a connection schedules retries; later ones join
                    // the chain already running.
                    if (!IsDisconnected) 
                    {
                        IsDisconnected = true;
                        ForceRetryConnectionWithDelay();
                    }
                    break;
            }
        }

        #endregion

        private object Lock = new object();

        private void ForceRetryConnectionWithDelay(int attempt = 0)
        {
            this.Log();
            // delay = min(10000·2^attempt, 720000) ms: attempts 0 to 6 give 10, 20, 40, 80, 160,
            // 320 and 640 s, and attempt 7 (1280 s) is capped at 720 s.
            var retryDelay = (int)Math.Min(10000 * Math.Pow(2, attempt), 720000);
            if (retryDelay >= 720000) retryDelay = 720000;//12 minutes

            
            lock (Lock) {
                this.Log(string.Format("Starting reconnects in seconds: {0} at {1}", retryDelay / 1000, DateTime.Now.ToString()));
                if (connectionRetryTimer == null)
                {
                    connectionRetryTimer = new System.Timers.Timer();
                    connectionRetryTimer.Enabled = true;
                    connectionRetryTimer.AutoReset = false;
                    // The timer is built once and later calls reuse it, so this closure keeps the
                    // attempt variable of the first call, and its increment is what drives the
                    // backoff.
                    connectionRetryTimer.Elapsed += (object sender, ElapsedEventArgs e) => {
                        connectionRetryTimer.Stop();
                        this.Log(string.Format("Connecting at {0}", DateTime.Now.ToString()));
                        // The connect is queued on the UI thread and the next delay is scheduled
                        // without waiting for its result; only a Connected event ends the chain.
                        UiThreadRunner.Run(() =>
                        {
                            SDKManagerPairingHelper.Instance.ConnectToPairedHearingSystem();
                        });
                        attempt++;
                        this.Log(string.Format("Connection attempt number: {0}", attempt + 1));
                        this.Log(string.Format("Connection attempt ended at {0}", DateTime.Now.ToString()));
                        ForceRetryConnectionWithDelay(attempt);
                    };
                }

                connectionRetryTimer.Interval = retryDelay;
                this.Log(string.Format("Interval set to timer: {0}", connectionRetryTimer.Interval));
                connectionRetryTimer.Start();
            }
        }

        /// <summary>
        /// Dropping the timer means the next Failed builds a new one and starts again at attempt 0.
        /// </summary>
        private void ResetConnectionRetry()
        {
            this.Log();
            lock (Lock) {
                if (connectionRetryTimer != null) {
                    connectionRetryTimer.Stop();
                    connectionRetryTimer = null;
                }
            }
        }
    }
}
