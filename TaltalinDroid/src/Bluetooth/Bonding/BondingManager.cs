/*
 * Bonds a BLE device on Android and reports whether the bond formed within a timeout. The public
 * Bond skips devices the adapter already reports as bonded. Otherwise it registers a
 * BluetoothBondBroadcastReceiver for bond-state broadcasts, and the private overload asks the
 * adapter to create the bond and awaits the shared completion source. That source is set to true
 * by the receiver or to false by a timeout callback, whichever comes first, and the receiver is
 * unregistered on both outcomes.
 */
using System.Threading.Tasks;

using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions.Contracts;

using Taltalin.Core.Bluetooth.Bonding;
using System;
using System.Threading;

namespace Taltalin.Droid.Bluetooth.Bonding
{
    internal class BondingManager : IBondingManager
    {
        #region Fields

        private const string LogTag = "BondingManager";

        private IAndroidBleAdapter _androidBleAdapter;
        private BluetoothBondBroadcastReceiver _broadcastReceiver;
        /// <summary>
        /// Milliseconds, 15000 by default; it is read each time the private Bond builds its
        /// CancellationTokenSource, so a change affects only later attempts.
        /// </summary>
        private int _bondingTimeout;

        #endregion

        #region Constructors

        public BondingManager(IAndroidBleAdapter androidBleAdapter)
        {
            _androidBleAdapter = androidBleAdapter;
            _bondingTimeout = 15000;
        }

        #endregion

        #region Public methods

        public void SetBondingTimeout(int time)
        {
            _bondingTimeout = time;
        }

        public async Task<bool> Bond(IDevice device)
        {
            // An already bonded device returns true at once, without creating or registering a
            // receiver.
            if (!_androidBleAdapter.IsBleDeviceBonded(device))
            {
                // Get a bond success task for later verification
                var tsBondingCompletionSource = new TaskCompletionSource<bool>();
                _broadcastReceiver = new BluetoothBondBroadcastReceiver(tsBondingCompletionSource);
                // Registered before the private Bond calls CreateBond, so a Bonded broadcast that
                // arrives quickly is not missed.
                AppData.ApplicationContext.RegisterReceiver(_broadcastReceiver, new Android.Content.IntentFilter(Android.Bluetooth.BluetoothDevice.ActionBondStateChanged));

                // Inform and wait till the bond is created
                if (!await Bond(device, tsBondingCompletionSource))
                {
                    AppData.ApplicationContext.UnregisterReceiver(_broadcastReceiver);
                    return false;
                }

                AppData.ApplicationContext.UnregisterReceiver(_broadcastReceiver);
            }

            return true;
        }

        public bool IsDeviceBonded(IDevice device)
        {
            return _androidBleAdapter.IsBleDeviceBonded(device);
        }
        #endregion

        #region Private methods

        private async Task<bool> Bond(IDevice deviceTobeBonded, TaskCompletionSource<bool> tsBondingCompletionSource)
        {
            // The countdown starts here, before CreateBond, so the timeout covers the whole
            // attempt; for example, with 15000 and no Bonded broadcast, the result is false after
            // about 15 seconds.
            using (var timeout = new CancellationTokenSource(_bondingTimeout))
            {
                _androidBleAdapter.CreateBond(deviceTobeBonded);
                // When the token fires first, the task becomes false, and the receiver's later
                // TrySetResult(true) has no effect; once the using block disposes the source, the
                // callback no longer fires.
                timeout.Token.Register(() =>
                {
                    if (!tsBondingCompletionSource.Task.IsCompleted)
                    {
                        Log.Error("Bonding with " + deviceTobeBonded.Name + " has failed");
                        tsBondingCompletionSource.TrySetResult(false);
                    }
                });

                return await tsBondingCompletionSource.Task;
            }
        }

        #endregion
    }
}
