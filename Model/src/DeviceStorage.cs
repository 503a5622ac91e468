/*
 * Keeps a process-wide map from device UUID to trusted bond information and mirrors it as JSON
 * into the user setting "ble.device.storage". The singleton loads the map once when it is
 * constructed. Every change first updates the in-memory dictionary, then writes and flushes the
 * whole map, so after each call the setting matches memory. Reads never touch persistence.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BLE;
using BLE.HI;
using System.Threading.Tasks;
using Common;
using Persistence;

namespace Model
{
    public class DeviceStorage
    {
        private IPersistenceManager persistenceManager;
        /// <summary>
        /// Keyed by device UUID, so there is at most one entry per device.
        /// </summary>
        private readonly Dictionary<Guid, TrustedBondInformation> deviceStorage;

        private static DeviceStorage instance = null;

        /// <summary>
        /// Destroys the device storage singleton.
        /// </summary>
        public static void DestroyInstance()
        {
            // The next GetInstance call builds a new instance, which reloads the map from the
            // persisted setting.
            instance = null;
        }

        public static DeviceStorage GetInstance()
        {
            if (instance == null)
            {
                instance = new DeviceStorage();
            }

            return instance;
        }

        private DeviceStorage()
        {
            // Blocks the calling thread until the persistence manager is available, so the first
            // GetInstance call can wait here.
            Task<IPersistenceManager> t = Singleton.Get<IPersistenceManager>();
            t.Wait();
            persistenceManager = t.Result;

            string s = persistenceManager.GetUserSettingAsString("ble.device.storage");
            // An empty setting is read as no saved bonds, which matches what SaveDeviceStorage
            // writes for an empty map.
            if (s != "")
            {
                try
                {
                    deviceStorage = JsonConvert.DeserializeObject<Dictionary<Guid, TrustedBondInformation>>(s);
                }
                catch
                {
                    // Unreadable JSON is discarded by blanking and flushing the setting, so the
                    // next start does not fail on it again; the map then starts empty.
                    persistenceManager.SetUserSetting("ble.device.storage", "");
                    persistenceManager.FlushUserSettings();
                }
            }
            // Also covers JSON that deserializes to null, not only the empty and failed cases.
            if (deviceStorage == null)
            {
                deviceStorage = new Dictionary<Guid, TrustedBondInformation>();
            }
        }

        private TrustedBondInformation? InternalGetTrustedBondInformation(Guid uuid)
        {
            TrustedBondInformation info;
            if (deviceStorage.TryGetValue(uuid, out info))
            {
                return info;
            }
            else
            {
                return null;
            }
        }

        public TrustedBondInformation? GetTrustedBondInformation(Guid uuid)
        {
            return InternalGetTrustedBondInformation(uuid);
        }

        public TrustedBondInformation? GetTrustedBondInformation(IBLEDevice device)
        {
            return InternalGetTrustedBondInformation(device.UUID);
        }

        private void SaveDeviceStorage()
        {
            string s = deviceStorage.Count == 0 ? "" : JsonConvert.SerializeObject(deviceStorage);
            persistenceManager.SetUserSetting("ble.device.storage", s);
            persistenceManager.FlushUserSettings();
        }

        public void SaveTrustedBondInformation(IBLEDevice device, TrustedBondInformation trustedBondInformation)
        {
            // Removing first keeps Add from throwing on a duplicate key, so saving for a known
            // device replaces its entry.
            if (deviceStorage.ContainsKey(device.UUID))
            {
                // Entry already exists, remove this
                deviceStorage.Remove(device.UUID);
            }

            deviceStorage.Add(device.UUID, trustedBondInformation);

            SaveDeviceStorage();
        }

        public void ClearTrustedBondInformation(Guid uuid)
        {
            // An unknown UUID leaves both the map and the setting untouched, and nothing is
            // written.
            if (deviceStorage.ContainsKey(uuid))
            {
                deviceStorage.Remove(uuid);
                SaveDeviceStorage();
            }
        }

        public void ClearTrustedBondInformation(IBLEDevice device)
        {
            if (deviceStorage.ContainsKey(device.UUID))
            {
                deviceStorage.Remove(device.UUID);
                SaveDeviceStorage();
            }
        }

        public void ClearTrustedBondInformation()
        {
            if (deviceStorage.Count > 0)
            {
                deviceStorage.Clear();
                SaveDeviceStorage();
            }
        }
    }
}
