/*
 * Polls every two seconds and asks the connection manager for a discovery attempt once instruments
 * with the LEA service are found connected. A discovery attempt is only considered while the app
 * is active, Bluetooth is on, demo mode is off, discovery is not suspended, the live hearing
 * system has no configuration and no other discovery is running. The timer callback runs this
 * check and rearms the timer only while polling is on, so StartPolling and StopPolling drive the
 * whole loop. A single connected instrument is given one extra tick so that a second one can
 * appear first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLE;
using Common;

namespace Model
{
    class DiscoveryPoller
    {
        readonly TimeSpan timerTick = TimeSpan.FromSeconds(2);
        IBLEManager bleManager;
        IHearingModel hearingModel;
        IConnectionManager connectionManager;
        ITimer timer;

        /// <summary>
        /// Set after a tick that saw exactly one connected instrument. Any blocked tick, or any
        /// other count, clears it.
        /// </summary>
        bool awaitingMoreConnectedPeripherals;
        bool isStarted;

        public DiscoveryPoller(IBLEManager bleManager, IHearingModel hearingModel, IConnectionManager connectionManager, ITimer timerParam = null)
        {
            this.bleManager = bleManager;
            this.hearingModel = hearingModel;
            this.connectionManager = connectionManager;
            this.timer = timerParam;

            if (timer != null)
            {
                timer.SetTime(timerTick);
            }
            else
            {
                timer = new Common.Timer(timerTick);
            }
            // The timer is rearmed only while polling is still on, so a StopPolling call made
            // during the awaited check ends the loop instead of restarting it.
            timer.timerExpired += async (object sender, EventArgs e) =>
            {
                await StartDiscoveryIfNeeded();
                if (isStarted)
                {
                    timer.Restart();
                }
            };
        }

        public void StartPolling()
        {
            if (!isStarted)
            {
                isStarted = true;
                timer.StartTimer();
            }
        }

        public void StopPolling()
        {
            if (isStarted)
            {
                isStarted = false;
                timer.StopTimer();
            }
        }


        public bool IsStarted { get { return isStarted; } }

        async Task StartDiscoveryIfNeeded()
        {
            if (!connectionManager.AppIsActive || bleManager.State != BLEState.On || hearingModel.DemoMode || connectionManager.DiscoverySuspended() || hearingModel.LiveHearingSystem.GetHearingSystemConfiguration() != HearingSystemConfiguration.None)
            {
                // Not allowed to start discovery
                awaitingMoreConnectedPeripherals = false;
                return;
            }

            if (connectionManager.DiscoverState != ConnectionManagerDiscoverState.Idle)
            {
                // Already doing some active discovery for other purposes
                awaitingMoreConnectedPeripherals = false;
                return;
            }

            var connectedPeripherals = await bleManager.RetrieveDevices(new List<Guid> { GNConstants.LeaService });

            var numberOfHearingInstrumentConnected = connectedPeripherals.Count;
            // With 0 instruments nothing happens. With 1 on a first sighting the poller waits.
            // With 1 again on the next tick, or with 2 or more, discovery is triggered. Example:
            // two ticks that each see 1 instrument trigger discovery about four seconds after
            // polling starts.
            if (numberOfHearingInstrumentConnected == 0)
            {                
                // No instruments seen, do not start any supplementary discovery
                awaitingMoreConnectedPeripherals = false;
            }
            else if (numberOfHearingInstrumentConnected == 1 && !awaitingMoreConnectedPeripherals)
            {
                // Wait for discovery timer to fire again, so that if a second device is seen we can start discovery
                awaitingMoreConnectedPeripherals = true;
            }
            else
            {
                awaitingMoreConnectedPeripherals = false;
                connectionManager.TriggerDiscoveryAttempt(false, null, null);
            }
        }
    }
}
