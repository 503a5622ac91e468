namespace BluetoothLE.Core.BusinessLayer.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using BluetoothLE.Core.BusinessLayer.AnswerParser;

    using Foundation.Core.BusinessLayer;
    using Foundation.Core.BusinessLayer.AnswerParser;
    using Foundation.Core.BusinessLayer.Configuration;
    using Foundation.Core.BusinessLayer.DBManager;
    using Foundation.Core.BusinessLayer.Logger;

    using Plugin.BLE.Abstractions.Contracts;

    /// <summary>
    /// Holds the business logic for battery status feature.
    /// </summary>
    /// <remarks>
    /// Operations:
    /// <list type="Number">
    /// <item>Read battery status of left and right HIs</item>
    /// <item>Unregister/Register battery status event of left and right HIs</item>
    /// <item>Provide latest battery status of hearing instruments</item>
    /// </list>
    /// </remarks>
    public class BatteryStatusManager : IBatteryStatusManager
    {
        #region Fields

        private const string LogTag = "BatteryStatusManager";

        /// <summary>
        /// Standard Bluetooth SIG Battery Service UUID, expanded from its 16-bit form onto the
        /// Bluetooth base UUID.
        /// </summary>
        private const string BatteryServiceUuid = "0000180F-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Standard Battery Level characteristic UUID inside the Battery Service. It is also the
        /// key passed to the answer parser.
        /// </summary>
        private const string BatteryLevelCharacteristicUuid = "00002A19-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Holds latest battery status of left and right hearing instruments.
        /// </summary>
        private readonly Dictionary<EnumEarSide, int> _batteryStatusDictionary;

        /// <summary>
        /// Resolved on first use through the _bleAdapter property, so a failing adapter
        /// construction shows up as a null adapter rather than a constructor exception.
        /// </summary>
        private readonly Lazy<IBleAdapter> _bleAdapterObj;

        private readonly IBleAnswerParser _bleAnswerParser;

        private readonly IBleNotificationManager _bleNotificationManager;

        private readonly IFoundationConfigurationManager _configurationManager;

        private readonly IAppCenterTracker _appCenterTracker;

        private readonly PairedHis _pairedHis;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BatteryStatusManager"/> class.
        /// </summary>
        /// <param name="configurationManager">
        /// Holds the instance of <see cref="IFoundationConfigurationManager"/>.
        /// </param>
        /// <param name="pairedHis">
        /// Holds the instances of paired hearing instruments.
        /// </param>
        /// <param name="bleAdapter">
        /// Holds the instance of <see cref="IBleAdapter"/>.
        /// </param>
        /// <param name="bleAnswerParser">
        /// Holds the instance of <see cref="IBleAnswerParser"/>.
        /// </param>
        /// <param name="appCenterTracker">
        /// Holds the instance of <see cref="IAppCenterTracker"/>.
        /// </param>
        /// <param name="bleNotificationManager">
        /// Holds the instance of <see cref="IBleNotificationManager"/>.
        /// </param>
        public BatteryStatusManager(
            IFoundationConfigurationManager configurationManager,
            PairedHis pairedHis,
            Lazy<IBleAdapter> bleAdapter,
            IBleAnswerParser bleAnswerParser,
            IAppCenterTracker appCenterTracker,
            IBleNotificationManager bleNotificationManager)
        {
            this._configurationManager = configurationManager;
            this._pairedHis = pairedHis;
            this._bleAdapterObj = bleAdapter;
            this._bleAnswerParser = bleAnswerParser;
            this._bleNotificationManager = bleNotificationManager;
            this._appCenterTracker = appCenterTracker;
            // InvalidBatteryLevel is set before the dictionary is built, because both sides are
            // seeded with it.
            this.InvalidBatteryLevel = -1;
            this.LowBatteryThreshold = 20;
            // Both sides start at InvalidBatteryLevel (-1), so callers can tell "never read" apart
            // from a real level such as 0.
            this._batteryStatusDictionary = new Dictionary<EnumEarSide, int>
                                               {
                                                   { EnumEarSide.EarSideLeft, this.InvalidBatteryLevel },
                                                   { EnumEarSide.EarSideRight, this.InvalidBatteryLevel }
                                               };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the value for invalid battery level.
        /// </summary>
        public int InvalidBatteryLevel { get; }

        /// <summary>
        /// Holds the threshold value for low battery level.
        /// </summary>
        public int LowBatteryThreshold { get; }

        /// <summary>
        /// Gets the BleAdapter object.
        /// </summary>
        private IBleAdapter _bleAdapter
        {
            // Swallows any exception from creating the lazy adapter and returns null. Callers that
            // dereference the result will then fail with a NullReferenceException, not the
            // original error.
            get
            {
                try
                {
                    return this._bleAdapterObj.Value;
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                    return null;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Request to read battery status for both hearing instruments.
        /// </summary>
        /// <returns>
        /// Returns a dictionary of battery status of hearing instruments.
        /// </returns>
        /// <exception cref="BluetoothLeException">
        /// Thrown if an argument error occurs while reading the battery status.
        /// </exception>
        public async Task<Dictionary<EnumEarSide, int>> ReadBatteryStatus()
        {
            // Devices are taken once up front. A side that is not paired keeps its previous cached
            // value instead of being reset to invalid.
            var leftHi = this._pairedHis.LeftHi;
            var rightHi = this._pairedHis.RightHi;

            try
            {
                if (leftHi != null)
                {
                    // Sides are read one after the other, so the right read starts only after the
                    // left one completes.
                    this._batteryStatusDictionary[EnumEarSide.EarSideLeft] = await this.ReadBatteryStatus(leftHi);
                }

                if (rightHi != null)
                {
                    this._batteryStatusDictionary[EnumEarSide.EarSideRight] = await this.ReadBatteryStatus(rightHi);
                }

                // Returns the live cached dictionary, not a copy. Later notifications mutate the
                // same instance the caller holds.
                return this._batteryStatusDictionary;
            }
            catch (ArgumentNullException argumentNullException)
            {
                Log.Exception(argumentNullException);
                this._appCenterTracker.TrackEvents(argumentNullException);
                throw new BluetoothLeException("ArgumentNullException occured in ReadBatteryStatus", argumentNullException);
            }
            catch (ArgumentException argumentException)
            {
                Log.Exception(argumentException);
                this._appCenterTracker.TrackEvents(argumentException);
                throw new BluetoothLeException("ArgumentException occured in ReadBatteryStatus", argumentException);
            }
        }

        /// <summary>
        /// Register for battery status of specified hearing instrument.
        /// </summary>
        /// <param name="hi">
        /// Specifies the hearing instrument device.
        /// </param>
        /// <returns>
        /// Returns true if register for battery status is successful, otherwise returns false.
        /// </returns>
        public async Task<bool> RegisterBatteryStatus(IDevice hi)
        {
            // A null device is reported as false without touching the adapter. A non-null device
            // returns what StartNotify reports.
            if (hi != null)
            {
                // Uses the characteristic cached in PairedHis. If nothing was cached for this
                // device, null is passed to StartNotify.
                var batteryStatusCharacteristic = this._pairedHis.GetCharacteristic(hi, BatteryLevelCharacteristicUuid);
                return await this._bleAdapter.StartNotify(batteryStatusCharacteristic, this.BatteryStatusNotificationReceived);
            }

            return false;
        }

        /// <summary>
        /// Unregister battery status of specified hearing instrument.
        /// </summary>
        /// <param name="hi">
        /// Specifies the hearing instrument device.
        /// </param>
        public async Task UnRegisterBatteryStatus(IDevice hi)
        {
            if (hi != null)
            {
                var batteryStatusCharacteristic = this._pairedHis.GetCharacteristic(hi, BatteryLevelCharacteristicUuid);
                // StopNotify is not awaited, so this task completes before unsubscription
                // finishes.
                this._bleAdapter.StopNotify(batteryStatusCharacteristic);
            }
        }

        /// <summary>
        /// Provide latest battery status of hearing instruments.
        /// </summary>
        /// <returns>
        /// Returns a dictionary of battery status of hearing instruments.
        /// </returns>
        public Dictionary<EnumEarSide, int> GetLatestBatteryStatus()
        {
            // Same instance that ReadBatteryStatus and notifications update. Callers see later
            // changes.
            return this._batteryStatusDictionary;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the battery status of specified device.
        /// </summary>
        /// <param name="hi">
        /// Specifies the device.
        /// </param>
        /// <returns>
        /// Returns the battery status.
        /// </returns>
        private async Task<int> ReadBatteryStatus(IDevice hi)
        {
            try
            {
                // Any missing piece (null device or characteristic not found) falls through to
                // InvalidBatteryLevel rather than throwing.
                if (hi != null)
                {
                    var service = await this._bleAdapter.GetService(hi, BatteryServiceUuid);
                    var batteryStatusCharacteristic = await this._bleAdapter.GetCharacteristic(service, BatteryLevelCharacteristicUuid);
                    if (batteryStatusCharacteristic != null)
                    {
                        var value = await this._bleAdapter.Read(batteryStatusCharacteristic);
                        return this._bleAnswerParser.Parse(BatteryLevelCharacteristicUuid, value);
                    }
                }
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                Log.Exception(bluetoothLeException);
            }

            return this.InvalidBatteryLevel;
        }

        /// <summary>
        /// Holds the logic to process the notification if battery status is changed.
        /// </summary>
        /// <param name="charactersticUuid">
        /// Specifies the characterstic Uuid for which notification received.
        /// </param>
        /// <param name="hiId">
        /// Holds the hearing instrument Id which sent this notification.
        /// </param>
        /// <param name="data">
        /// Holds the raw data received with the notification.
        /// </param>
        private void BatteryStatusNotificationReceived(string charactersticUuid, string hiId, byte[] data)
        {
            try
            {
                // Unknown addresses map to EarSideUnknown, which is added as a third key in the
                // cache on first use.
                var earSide = this.GetEarSide(hiId);
                // Parsing happens before the cache is touched, so a parse failure leaves the
                // previous values intact and sends no UI update.
                int batteryStatus = this._bleAnswerParser.Parse(charactersticUuid, data);

                // Left and right are always present from the constructor. The Add branch is
                // reached only for EarSideUnknown.
                if (this._batteryStatusDictionary.ContainsKey(earSide))
                {
                    this._batteryStatusDictionary[earSide] = batteryStatus;
                }
                else
                {
                    this._batteryStatusDictionary.Add(earSide, batteryStatus);
                }

                // The whole dictionary is pushed to the UI, not just the side that changed.
                this._bleNotificationManager.NotifyUi(charactersticUuid, this._batteryStatusDictionary);
            }
            catch (AnswerParserException answerParserException)
            {
                Log.Exception(answerParserException);
                this._appCenterTracker.TrackEvents(answerParserException);
            }
        }

        /// <summary>
        /// Converts RF address to EarSide enum.
        /// </summary>
        /// <param name="hiId">
        /// Holds the hearing instrument Id.
        /// </param>
        /// <returns>
        /// Returns instance of <see cref="EnumEarSide"/>.
        /// </returns>
        private EnumEarSide GetEarSide(string hiId)
        {
            // Exact, case-sensitive comparison against the configured RF addresses. A null hiId
            // throws NullReferenceException here.
            if (hiId.Equals(this._configurationManager.RfAddressLeft))
            {
                return EnumEarSide.EarSideLeft;
            }

            if (hiId.Equals(this._configurationManager.RfAddressRight))
            {
                return EnumEarSide.EarSideRight;
            }

            return EnumEarSide.EarSideUnknown;
        }
        #endregion
    }
}
