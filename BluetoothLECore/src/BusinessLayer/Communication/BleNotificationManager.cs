/*
 * Manages characteristic notifications on the two devices held in PairedHis. When no UUID list is
 * given, it picks one based on the running application. It then looks up each characteristic on
 * both devices and stores it in PairedHis, and hands registration or unregistration to the manager
 * that owns that UUID. The per-UUID managers and the UI callbacks come from the Autofac container
 * on the first register or unregister call, so NotifyUi forwards nothing until one of those has
 * run. Registration stops at the first failure and rethrows; unregistration logs each failure,
 * continues, and then clears every stored characteristic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using BluetoothLE.Core.BusinessLayer.BondedDevices;
using BluetoothLE.Core.BusinessLayer.Configuration;
using BluetoothLE.Core.BusinessLayer.DataFetchingService;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public class BleNotificationManager : IBleNotificationManager
    {
        private const string LogTag = "BleNotificationManager";
        /// <summary>
        /// Held as Lazy so the adapter is not created until the first characteristic lookup needs
        /// it.
        /// </summary>
        private readonly Lazy<IBleAdapter> _bleAdapterObj;
        private readonly IDataFetchingService _dataFetchingService;
        private readonly PairedHis _pairedHis;
        /// <summary>
        /// This and the three manager fields below stay null until ResolveContainerObjects runs,
        /// then keep the first resolved instance for the life of this object.
        /// </summary>
        private IActiveProgramInfoManager _activeProgramInfoManager;
        private IBatteryStatusManager _batteryStatusManager;
        /// <summary>
        /// Stays null unless the container has IBleNotificationCallback registered; unlike the
        /// managers, it is re-resolved on every ResolveContainerObjects call.
        /// </summary>
        private IEnumerable<IBleNotificationCallback> _bleNotificationCallbacks;
        private IBondingService _bondingService;
        private IObleVolumeManager _obleVolumeManager;

        public BleNotificationManager(PairedHis pairedHis, IDataFetchingService dataFetchingService, Lazy<IBleAdapter> bleAdapter)
        {
            _pairedHis = pairedHis;
            _dataFetchingService = dataFetchingService;
            _bleAdapterObj = bleAdapter;
        }

        /// <summary>
        /// If creating the lazy adapter throws, the exception is logged and null is returned
        /// instead of propagating.
        /// </summary>
        private IBleAdapter _bleAdapter
        {
            get
            {
                try
                {
                    return _bleAdapterObj.Value;
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                    return null;
                }
            }
        }

        #region public methods

        /// <summary>
        ///     This method will register notifications for given characteristics on all HI-Ds.
        /// </summary>
        /// <returns>Task</returns>
        public async Task<bool> RegisterNotifications(IList<string> notificationUuids = null)
        {
            // Any exception from resolving, discovery or registration is logged and rethrown, so
            // the method either returns true or throws; it never returns false.
            try
            {
                // Resolve container objects.
                ResolveContainerObjects();

                // A null list means the application's default set; an explicit list, even an empty
                // one, is used as given.
                if (notificationUuids == null)
                    notificationUuids = GetNotificationUuidList();
                // Discovery runs for every UUID before any registration starts, so the
                // characteristics stored through SetCharacteristic exist when the managers are
                // called.
                await DiscoverCharacteristics(notificationUuids);

                foreach (var uuid in notificationUuids)
                {
                    // UUIDs not matched by a case are skipped silently, both here and in
                    // discovery.
                    switch (uuid)
                    {
                        // Taltalin HI Service
                        case "8B8225E0-0F0C-40BB-B422-3770FA72A864": // Active Program Info
                        // Both UUIDs route to the same registration, so a list holding both
                        // registers active program info twice on each device.
                        case "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49": // Taltalin Streaming Based Control
                            // Left and right are awaited in turn; the right device is not started
                            // until the left call completes, and a failure on the left skips the
                            // right.
                            await _activeProgramInfoManager.RegisterActiveProgramInfo(_pairedHis.LeftHi);
                            await _activeProgramInfoManager.RegisterActiveProgramInfo(_pairedHis.RightHi);
                            break;
                        // Battery Service
                        case "00002A19-0000-1000-8000-00805F9B34FB": // Battery Status
                            await _batteryStatusManager.RegisterBatteryStatus(_pairedHis.LeftHi);
                            await _batteryStatusManager.RegisterBatteryStatus(_pairedHis.RightHi);
                            break;
                        // Bonded Device Service
                        case "34DFC7CB-5252-430B-BA6D-DF2FE87914E7": // Bonded Device Info
                            await _bondingService.RegisterBondedDeviceInfo(_pairedHis.LeftHi);
                            await _bondingService.RegisterBondedDeviceInfo(_pairedHis.RightHi);
                            break;
                        // Taltalin HI Service
                        case "8B820C6D-0F0C-40BB-B422-3770FA72A864": // Oble Ui volume notification
                            await _obleVolumeManager.RegisterObleVolume(_pairedHis.LeftHi);
                            await _obleVolumeManager.RegisterObleVolume(_pairedHis.RightHi);
                            break;
                        case "C8F73C59-21B2-45B8-87F8-BD49A13EFF49": // Fb4Hi Notification
                            // Only the master device is registered here, although discovery looked
                            // the characteristic up on both sides.
                            await _dataFetchingService.RegisterFb4HNotification(_pairedHis.GetMasterHi());
                            break;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                // Rethrowing leaves every UUID after the failing one unregistered, while those
                // already done stay registered.
                throw;
            }
        }

        /// <summary>
        ///     This method will un-register notifications from given characteristics on all HI-Ds which have them registered
        ///     already.
        ///     Once un-registered, you will have to manually register those again for receiving further notifications.
        /// </summary>
        /// <returns>Task</returns>
        public async Task<bool> UnRegisterNotifications(IList<string> notificationUuids = null)
        {
            // Resolve container objects.
            ResolveContainerObjects();

            // Same default list as registration; no discovery is done here, because unregistering
            // works on what was stored earlier.
            if (notificationUuids == null)
                notificationUuids = GetNotificationUuidList();

            foreach (var uuid in notificationUuids)
            {
                // The try sits inside the loop, so a failure for one UUID is logged and the loop
                // continues with the next.
                try
                {
                    switch (uuid)
                    {
                        // Taltalin HI Service
                        case "8B8225E0-0F0C-40BB-B422-3770FA72A864": // Active Program Info
                        case "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49": // Taltalin Streaming Based Control
                            // A failure on the left device skips the right one for this UUID,
                            // since both calls share one try block.
                            await _activeProgramInfoManager.UnRegisterActiveProgramInfo(_pairedHis.LeftHi);
                            await _activeProgramInfoManager.UnRegisterActiveProgramInfo(_pairedHis.RightHi);
                            break;
                        // Battery Service
                        case "00002A19-0000-1000-8000-00805F9B34FB": // Battery Status
                            await _batteryStatusManager.UnRegisterBatteryStatus(_pairedHis.LeftHi);
                            await _batteryStatusManager.UnRegisterBatteryStatus(_pairedHis.RightHi);
                            break;
                        // Bonded Device Service
                        case "34DFC7CB-5252-430B-BA6D-DF2FE87914E7": // Bonded Device Info
                            await _bondingService.UnregisterBondedDeviceInfo(_pairedHis.LeftHi);
                            await _bondingService.UnregisterBondedDeviceInfo(_pairedHis.RightHi);
                            break;
                        // Taltalin HI Service
                        case "8B820C6D-0F0C-40BB-B422-3770FA72A864": // Oble Ui volume notification
                            await _obleVolumeManager.UnRegisterObleVolume(_pairedHis.LeftHi);
                            await _obleVolumeManager.UnRegisterObleVolume(_pairedHis.RightHi);
                            break;
                        case "C8F73C59-21B2-45B8-87F8-BD49A13EFF49": // Fb4Hi Notification
                            await _dataFetchingService.UnregisterFb4HNotification(_pairedHis.GetMasterHi());
                            break;
                    }
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                }
            }
            // Clearing runs even when some unregistrations failed, so a later
            // RegisterNotifications must rediscover every characteristic.
            _pairedHis.ClearCharacteristics();
            // Always true; failures are visible only in the log.
            return true;
        }

        /// <summary>
        ///     This methods notifies upper layers about characteristic notification received.
        /// </summary>
        /// <param name="characteristicUuid">UUID of the characteristic received notification for</param>
        /// <param name="data">Data (if any) received with notification</param>
        public void NotifyUi(string characteristicUuid, dynamic data)
        {
            // Null until ResolveContainerObjects has found registered callbacks; until then
            // notifications are dropped.
            if (_bleNotificationCallbacks != null)
            {
                foreach (var bleNotificationCallback in _bleNotificationCallbacks)
                {
                    // The UUID is upper-cased so every callback receives the same form as the
                    // upper-case UUID strings used in this class, whatever casing the caller
                    // passed.
                    bleNotificationCallback.NotificationReceived(characteristicUuid.ToUpper(), data);
                }
            }
        }

        #endregion

        #region private methods

        private void ResolveContainerObjects()
        {
            // The managers are resolved inside a short-lived scope but kept in fields after the
            // scope is disposed.
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                // Each null check makes the resolve happen only once per manager, so later calls
                // reuse the same instances.
                if (_activeProgramInfoManager == null)
                    _activeProgramInfoManager = scope.Resolve<IActiveProgramInfoManager>();
                if (_batteryStatusManager == null)
                    _batteryStatusManager = scope.Resolve<IBatteryStatusManager>();
                if (_bondingService == null)
                    _bondingService = scope.Resolve<IBondingService>();
                if (_obleVolumeManager == null)
                    _obleVolumeManager = scope.Resolve<IObleVolumeManager>();

                // IsRegistered guards the resolve so the field stays null, rather than being set,
                // when no callback implementation exists.
                if (scope.IsRegistered<IBleNotificationCallback>())
                    _bleNotificationCallbacks = scope.Resolve<IEnumerable<IBleNotificationCallback>>();
            }
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change it without affecting later
        /// defaults.
        /// </summary>
        private IList<string> GetNotificationUuidList()
        {
            // Fetch UUID list of notifications characteristics applicable for all apps.
            IList<string> notificationUuidList = new List<string>();

            // The choice depends only on AppData.ApplicationName, so the same application always
            // gets the same list.
            switch (AppData.ApplicationName)
            {
                // These three applications get the same five UUIDs as the default branch.
                case EnumApplication.EasyTuneMobile:
                case EnumApplication.Trialfitting2:
                case EnumApplication.Trialfitting3:
                {
                    notificationUuidList.Add(TaltalinHiService.ActiveProgramInfo);
                    notificationUuidList.Add("00002A19-0000-1000-8000-00805F9B34FB");
                    notificationUuidList.Add("34DFC7CB-5252-430B-BA6D-DF2FE87914E7");
                    notificationUuidList.Add("8B820C6D-0F0C-40BB-B422-3770FA72A864");
                    notificationUuidList.Add("C8F73C59-21B2-45B8-87F8-BD49A13EFF49");
                    break;
                }
                // Protest gets only the active program info and Fb4Hi UUIDs, so battery, bonded
                // device and volume notifications are never set up for it by default.
                case EnumApplication.Protest:
                    notificationUuidList.Add(TaltalinHiService.ActiveProgramInfo);
                    notificationUuidList.Add("C8F73C59-21B2-45B8-87F8-BD49A13EFF49");
                    break;
                // Demo and DualMode return an empty list: registration then does nothing, and
                // unregistration only clears stored characteristics.
                case EnumApplication.Demo:
                {
                    break;
                }
                case EnumApplication.DualMode:
                {
                    break;
                }
                // Any application not named above gets the full five-UUID set.
                default:
                    notificationUuidList.Add(TaltalinHiService.ActiveProgramInfo);
                    notificationUuidList.Add("00002A19-0000-1000-8000-00805F9B34FB");
                    notificationUuidList.Add("34DFC7CB-5252-430B-BA6D-DF2FE87914E7");
                    notificationUuidList.Add("8B820C6D-0F0C-40BB-B422-3770FA72A864");
                    notificationUuidList.Add("C8F73C59-21B2-45B8-87F8-BD49A13EFF49");
                    break;
            }
            return notificationUuidList;
        }

        private async Task DiscoverCharacteristics(IList<string> notificationUuids)
        {
            // Each UUID is looked up on the left device and then the right, one await at a time,
            // so discovery for the full default list makes ten sequential lookups.
            foreach (var uuid in notificationUuids)
            {
                switch (uuid)
                {
                    // Taltalin HI Service
                    case "8B8225E0-0F0C-40BB-B422-3770FA72A864": // Active Program Info
                    // Both UUIDs look up the TaltalinHiService.ActiveProgramInfo characteristic,
                    // so the value stored in PairedHis is keyed by that constant in either case.
                    case "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49": // Taltalin Streaming Based Control
                        await
                            DiscoverCharacteristic(_pairedHis.LeftHi, Services.TaltalinHi,
                                TaltalinHiService.ActiveProgramInfo);
                        await
                            DiscoverCharacteristic(_pairedHis.RightHi, Services.TaltalinHi,
                                TaltalinHiService.ActiveProgramInfo);
                        break;
                    // Battery Service
                    case "00002A19-0000-1000-8000-00805F9B34FB": // Battery Status
                        // Battery Status is looked up under the standard Bluetooth SIG Battery
                        // Service, not the Taltalin service.
                        await DiscoverCharacteristic(_pairedHis.LeftHi, "0000180F-0000-1000-8000-00805F9B34FB",
                            "00002A19-0000-1000-8000-00805F9B34FB");
                        await DiscoverCharacteristic(_pairedHis.RightHi, "0000180F-0000-1000-8000-00805F9B34FB",
                            "00002A19-0000-1000-8000-00805F9B34FB");
                        break;
                    // Bonded Device Service
                    case "34DFC7CB-5252-430B-BA6D-DF2FE87914E7": // Bonded Device Info
                        // Bonded Device Info is looked up under its own service UUID, not under
                        // Services.TaltalinHi.
                        await DiscoverCharacteristic(_pairedHis.LeftHi, "0A23AE62-C4C2-43D1-87B1-E8C83839A063",
                            "34DFC7CB-5252-430B-BA6D-DF2FE87914E7");
                        await DiscoverCharacteristic(_pairedHis.RightHi, "0A23AE62-C4C2-43D1-87B1-E8C83839A063",
                            "34DFC7CB-5252-430B-BA6D-DF2FE87914E7");
                        break;
                    // Taltalin HI Service
                    case "8B820C6D-0F0C-40BB-B422-3770FA72A864": // Oble Ui volume notification
                        await
                            DiscoverCharacteristic(_pairedHis.LeftHi, Services.TaltalinHi,
                                "8B820C6D-0F0C-40BB-B422-3770FA72A864");
                        await
                            DiscoverCharacteristic(_pairedHis.RightHi, Services.TaltalinHi,
                                "8B820C6D-0F0C-40BB-B422-3770FA72A864");
                        break;
                    case "C8F73C59-21B2-45B8-87F8-BD49A13EFF49": // Fb4Hi Notification
                        // Fb4Hi is discovered on both devices even though only the master is
                        // registered later.
                        await
                            DiscoverCharacteristic(_pairedHis.LeftHi, Services.TaltalinHi,
                                "C8F73C59-21B2-45B8-87F8-BD49A13EFF49");
                        await
                            DiscoverCharacteristic(_pairedHis.RightHi, Services.TaltalinHi,
                                "C8F73C59-21B2-45B8-87F8-BD49A13EFF49");
                        break;
                }
            }
        }

        /// <summary>
        /// Fetches the service and then the characteristic through the adapter and stores the
        /// result in PairedHis, keyed by device and characteristic UUID.
        /// </summary>
        private async Task DiscoverCharacteristic(IDevice hi, string serviceUuid, string characteristicUuid)
        {
            // When LeftHi or RightHi is null, that side is skipped without error and nothing is
            // stored for it.
            if (hi != null)
            {
                var service = await _bleAdapter.GetService(hi, serviceUuid);
                var characteristic = await _bleAdapter.GetCharacteristic(service, characteristicUuid);
                // Whatever GetCharacteristic returned is stored as is; no check is made on the
                // value before it is handed to PairedHis.
                _pairedHis.SetCharacteristic(hi, characteristicUuid, characteristic);
            }
        }

        #endregion
    }
}
