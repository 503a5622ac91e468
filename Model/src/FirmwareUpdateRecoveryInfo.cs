/*
 * Holds what a firmware update recovery needs for one hearing instrument side: the instrument id,
 * the trusted bond information, whether the instrument is in DFU mode and whether critical changes
 * were made. It stores this as one JSON string under a fixed user-setting key. Set serializes and
 * flushes, Get reads and deserializes, and Reset writes an empty string so that Get then returns
 * null. All three use a persistence manager that is fetched from the singleton registry on first
 * use.
 */
using Newtonsoft.Json;
using Persistence;
using System;
using Common;

namespace Model
{
    public struct FirmwareUpdateRecoveryInfo
    {
        #region Public Properties

        [JsonProperty]
        public HearingInstrumentSide Side { get; set; }

        /// <summary>
        /// When built through the constructor this is always HearingGlobals.HIIDLength bytes long;
        /// a null argument still gives an array of that length, not null.
        /// </summary>
        [JsonProperty]
        public byte[] HIID { get; set; }

        [JsonProperty]
        public BLE.HI.TrustedBondInformation TrustedBondInformation { get; set; }

        [JsonProperty]
        public bool IsInDFUMode { get; set; }

        [JsonProperty]
        public bool CriticalChangesMade { get; set; }

        #endregion

        #region Constructors

        public FirmwareUpdateRecoveryInfo(HearingInstrumentSide side, byte[] hiid, BLE.HI.TrustedBondInformation trustedBondInformation, bool isInDFUMode, bool criticalChangesMade)
        {
            Side = side;

            HIID = new byte[HearingGlobals.HIIDLength];
            if (hiid != null)
            {
                // Rejects a non-null id of any other length with ArgumentException before anything
                // is copied.
                if (hiid.Length != HearingGlobals.HIIDLength)
                {
                    throw new ArgumentException("Length of HIID must be 20", hiid.Length.ToString());
                }
                // Copies into the new array, so later changes to the caller's array do not alter
                // this struct.
                Buffer.BlockCopy(hiid, 0, HIID, 0, HearingGlobals.HIIDLength);
            }

            TrustedBondInformation = trustedBondInformation;
            IsInDFUMode = isInDFUMode;
            CriticalChangesMade = criticalChangesMade;
        }
        #endregion

        #region Private Helper Methods

        private static string ByteArrayToString(byte[] ba)
        {
            if (ba == null)
            {
                return "";
            }
            // Formats the bytes as colon-separated hex pairs; for example, {0x0A, 0xFF} gives
            // "0A:FF".
            return BitConverter.ToString(ba).Replace("-", ":");
        }
        #endregion

        #region Object Overrides

        public override string ToString()
        {
            // Return formatted string
            return $"(Side={Side}, HIID=\"{ByteArrayToString(HIID)}\", TrustedBondInformation.SharedAppIndex={TrustedBondInformation.SharedAppIndex}, IsInDFUMode={IsInDFUMode}, CriticalChangesMade={CriticalChangesMade})";
        }
        #endregion

        #region Persistance

        private const string FirmwareUpdateRecoveryInfoKey = "firmware.update.recovery.info";
        private static IPersistenceManager persistenceManager;
        public static IPersistenceManager PersistenceManager
        {
            get
            {
                if (persistenceManager == null)
                {
                    // Blocks on the asynchronous lookup and caches the result in the static field,
                    // so later reads skip the wait.
                    var task = Common.Singleton.Get<IPersistenceManager>();
                    task.Wait();
                    persistenceManager = task.Result;
                }
                return persistenceManager;
            }
        }


        /// <summary>
        /// Removes the persisted Firmware Update Recovery Info
        /// </summary>
        public static void Reset()
        {
            // An empty value is what Get treats as nothing stored.
            PersistenceManager.SetUserSetting(FirmwareUpdateRecoveryInfoKey, "");
            PersistenceManager.FlushUserSettings();
        }


        /// <summary>
        /// Gets the persisted Firmware Update Recovery Info if set
        /// </summary>
        /// <returns>The persisted Firmware Update Recovery Info if set, else returns null</returns>
        public static FirmwareUpdateRecoveryInfo? Get()
        {
            var str = PersistenceManager.GetUserSettingAsString(FirmwareUpdateRecoveryInfoKey);
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            try
            {
                // Any exception from deserializing falls through to the final return null, the
                // same result as an empty setting.
                return JsonConvert.DeserializeObject<FirmwareUpdateRecoveryInfo>(str);
            }
            catch (Exception)
            {
                // Something is wrong with the saved object, so return null
            }

            return null;
        }


        /// <summary>
        /// Persist the Firmware Update Recovery Info object to persistence, for the storage to be used for recovery
        /// </summary>
        /// <param name="firmwareUpdateRecoveryInfo">Firmware Update Recovery Info to persist</param>
        public static void Set(FirmwareUpdateRecoveryInfo firmwareUpdateRecoveryInfo)
        {
            // Serializes the JsonProperty members and flushes right after the write.
            var str = JsonConvert.SerializeObject(firmwareUpdateRecoveryInfo);
            PersistenceManager.SetUserSetting(FirmwareUpdateRecoveryInfoKey, str);
            PersistenceManager.FlushUserSettings();
        }

        #endregion
    }

}
