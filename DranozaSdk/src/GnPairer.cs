/*
 * Pairs a hearing system over BLE and retries discovery when instruments report as disconnected.
 * Pair resets the retry counter and hands off to the base class. The OnPrePair override connects
 * and bonds each unbonded side for bond-first systems, then clears trusted bond data and starts a
 * discovery attempt for the left and right UUIDs. Discover-state events are intercepted so that
 * FailedHIsDisconnected restarts discovery up to three times before it is reported upward as a
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using Model;
using SdkManager;
using BLE;

namespace Dranoza.Sdk
{
    [global::Android.Runtime.Preserve]
    public class GnPairer : BaseGnPairer
    {
        private IHearingModel HearingModel;
        private int PairingRetries;
        private const int MaxPairingRetries = 3;

        /// <summary>
        /// Declared async void, so Initialize returns to its caller before the hearing model is
        /// resolved. HearingModel stays null until the await completes, and OnPrePair reads it with
        /// null-conditional access.
        /// </summary>
        protected override async void Initialize()
        {
            base.Initialize();
            HearingModel = await Singleton.Get<IHearingModel>();
        }

        public override void Pair(SdkManager.IHearingSystem hearingDevice)
        {
            // Each new pairing starts with a fresh retry budget.
            PairingRetries = 0;
            base.Pair(hearingDevice);
        }

        /// <summary>
        /// Already bonded devices are skipped. A device that fails to connect makes the whole call
        /// return false at once, and later devices are not tried. An exception from one device is
        /// logged and the loop moves on, so the result can still be true. An empty array returns
        /// true with no delay.
        /// </summary>
        async Task<bool> PairInstruments(IBLEDevice[] devices)
        {
            bool didPair = false;

            foreach (var device in devices)
            {
                try
                {
                    if (device.BondedState != BLEBondState.Bonded)
                    {
                        var connectResult = await device.Connect();

                        if (connectResult == BLEDeviceState.Connected)
                        {
                            await device.CreateBond();
                            didPair = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtils.SdkLog(this, $"Exception while creating the bond with the instrument:\n{e}");
                }
            }

            if (didPair)
            {
                // this is a workaround for Android < 8.0, 
                // since we need to make sure the instruments can be connected after pairing
                await Task.Delay(1000);
            }

            return true;
        }

        protected override async Task<bool> OnPrePair(GnHearingSystem hearingDevice)
        {
            if (hearingDevice == null)
            {
                return false;
            }

            if (hearingDevice.PairingType == PairingType.BondFirst)
            {
                var devicesToPair = new List<IBLEDevice>();

                if (hearingDevice.LeftDevice != null)
                {
                    devicesToPair.Add(hearingDevice.LeftDevice);
                }

                if (hearingDevice.RightDevice != null)
                {
                    devicesToPair.Add(hearingDevice.RightDevice);
                }

                // A false result ends pre-pairing before the trusted bond data is cleared or
                // discovery is started.
                if (!await PairInstruments(devicesToPair.ToArray()))
                {
                    return false;
                }
            }

            // workaround for Android >= 8.0 (Use this to prevent FailedHIsDisconnected when automatically reconnecting from GnPairer).
            HearingModel?.LiveHearingSystem?.ForgetHearingSystemConfiguration();

            // Discovery is limited to this system's UUIDs; a missing side passes null in its
            // place.
            ConnectionManager.ClearTrustedBondInformation();
            ConnectionManager.TriggerDiscoveryAttempt(false,
                hearingDevice.LeftDevice?.UUID,
                hearingDevice.RightDevice?.UUID);

            return true;
        }

        protected override void ConnectionManager_DiscoverStateChanged(Model.ConnectionManagerDiscoverState discoverState, Model.ConnectionManagerDiscoverIdleStatus discoverIdleStatus)
        {
            switch (discoverIdleStatus)
            {
                // Discovery is retried instead of passing this status on, up to MaxPairingRetries
                // times; after that the base class ends pairing as timed out.
                case ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected:
                    {
                        LogUtils.SdkLog(this, $"DiscoverState: {discoverState} \t DiscoverIdleStatus: {discoverIdleStatus}");
                        // PairingRetries goes 0 to 1, 1 to 2 and 2 to 3 on the first three
                        // failures. The fourth failure finds it equal to 3 and is passed to the
                        // base class as FailedTimeout.
                        if (PairingRetries == MaxPairingRetries)
                        {
                            base.ConnectionManager_DiscoverStateChanged(discoverState, ConnectionManagerDiscoverIdleStatus.FailedTimeout);
                            break;
                        }
                        // This workaround forces the auto reconnection attempt to create the ACL link with Android < 8.0
                        PairingRetries++;
                        LogUtils.SdkLog(this, $"FailedHIsDisconnected catched: starting connection retry #{PairingRetries}");
                        ConnectionManager.TriggerDiscoveryAttempt(false, HearingDevice.LeftDevice?.UUID, HearingDevice.RightDevice?.UUID);
                    }
                    break;
                default:
                    {
                        base.ConnectionManager_DiscoverStateChanged(discoverState, discoverIdleStatus);
                    }
                    break;
            }
        }
    }
}
