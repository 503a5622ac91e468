/*
 * Builds the shared Model.FirmwareUpdateManager once and keeps it in a static field. Its
 * dependencies are resolved from the Singleton container, and it is returned as
 * IFirmwareUpdateManager.
 */
using System;
using System.Threading.Tasks;
using Common;
using BLE;
using BLE.HI;
using Model;
using Nito.AsyncEx;

namespace Dranoza.Sdk
{
    class FirmwareUpdateManagerFactory
    {
        static Model.FirmwareUpdateManager _FirmwareUpdateManager { get; set; }
        static readonly AsyncLock _mutex = new AsyncLock();

        public static async Task<IFirmwareUpdateManager> CreateInstance()
        {
            // Double-checked creation: the outer check skips the lock once the instance exists,
            // and the inner check stops a caller that waited on the lock from building a second
            // one.
            if (_FirmwareUpdateManager == null)
            {
                // AsyncLock allows the awaits inside the locked region, which a C# lock statement
                // forbids.
                using (var releaser = await _mutex.LockAsync())
                {
                    if (_FirmwareUpdateManager == null)
                    {
                        var hearingModel = await Singleton.Get<IHearingModel>();
                        var bleManager = await Singleton.Get<IBLEManager>();
                        var connectionManager = await Singleton.Get<IConnectionManager>();
                        var hiPlatformDeviceManager = await Singleton.Get<IHIPlatformDeviceManager>();
                        // The constructor takes the platform-device manager before the connection
                        // manager, which differs from the order in which they are resolved above.
                        _FirmwareUpdateManager = new Model.FirmwareUpdateManager(hearingModel, bleManager, hiPlatformDeviceManager, connectionManager);
                    }
                }
            }

            return _FirmwareUpdateManager;
        }
    }
}
