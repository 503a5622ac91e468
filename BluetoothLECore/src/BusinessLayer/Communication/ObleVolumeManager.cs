namespace BluetoothLE.Core.BusinessLayer.Communication
{
    using System;
    using System.Threading.Tasks;

    using BluetoothLE.Core.BusinessLayer.Configuration;
    using BluetoothLE.Core.BusinessLayer.DeviceAccess;

    using Foundation.Core.BusinessLayer;
    using Foundation.Core.BusinessLayer.Commands;
    using Foundation.Core.BusinessLayer.Configuration;
    using Foundation.Core.BusinessLayer.DBManager;
    using Foundation.Core.BusinessLayer.Logger;

    using Plugin.BLE.Abstractions.Contracts;

    /// <summary>
    /// Holds the business logic for OBLE volume feature.
    /// </summary>
    /// <remarks>
    /// Operations:
    /// <list type="Number">
    /// <item>Read OBLE volume from left and right HIs</item>
    /// <item>Unregister/Register OBLE volume event of left and right HIs</item>
    /// <item>Provide OBLE slider value</item>
    /// <item>Send OBLE sound command to HIs</item>
    /// </list>
    /// </remarks>
    public class ObleVolumeManager : IObleVolumeManager
    {
        #region Constants 
        private const string LogTag = "ObleVolumeManager";

        /// <summary>
        /// Volume payload is two bytes: byte 0 is the volume step and byte 1 is the mute flag used
        /// by GetObleSliderValue.
        /// </summary>
        private const int ObleVolumeDataLength = 2;

        private const string ObleCharacteristicUuid = "8B820C6D-0F0C-40BB-B422-3770FA72A864";
        #endregion

        #region Fields

        private readonly Lazy<IBleAdapter> _bleAdapterObj;

        private readonly IBleNotificationManager _bleNotificationManager;

        private readonly IFoundationConfigurationManager _configurationManager;

        private readonly IBleDeviceAccess _bleDeviceAccess;

        private readonly IAppCenterTracker _appCenterTracker;

        /// <summary>
        /// Holds OBLE Volume of Left hearing instrument
        /// </summary>
        private byte[] _leftOble;

        /// <summary>
        /// Holds OBLE Volume of Right hearing instrument
        /// </summary>
        private byte[] _rightOble;

        private readonly PairedHis _pairedHis;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ObleVolumeManager"/> class.
        /// </summary>
        /// <param name="bleAdapter">
        /// Specifies the instance of <see cref="IBleAdapter"/>.
        /// </param>
        /// <param name="configurationManager">
        /// Holds the instance of <see cref="IFoundationConfigurationManager"/>.
        /// </param>
        /// <param name="pairedHis">
        /// Holds the instances of paired hearing instruments.
        /// </param>
        /// <param name="bleNotificationManager">
        /// Holds the instance of <see cref="IBleNotificationManager"/>.
        /// </param>
        /// <param name="bleDeviceAccess">
        /// Holds the instance of <see cref="IBleDeviceAccess"/>.
        /// </param>
        /// <param name="appCenterTracker">
        /// Holds the instance of <see cref="IAppCenterTracker"/>.
        /// </param>
        public ObleVolumeManager(
            Lazy<IBleAdapter> bleAdapter,
            IFoundationConfigurationManager configurationManager,
            PairedHis pairedHis,
            IBleNotificationManager bleNotificationManager,
            IBleDeviceAccess bleDeviceAccess,
            IAppCenterTracker appCenterTracker)
        {
            this._bleAdapterObj = bleAdapter;
            this._configurationManager = configurationManager;
            this._pairedHis = pairedHis;
            this._bleNotificationManager = bleNotificationManager;
            this._bleDeviceAccess = bleDeviceAccess;
            this._appCenterTracker = appCenterTracker;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the max number of OBLE Steps
        /// </summary>
        public int ObleStepCount => 19;

        /// <summary>
        /// Gets the BleAdapter object.
        /// </summary>
        private IBleAdapter _bleAdapter
        {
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
        /// Request to read OBLE volume of HIs
        /// </summary>
        /// <returns>
        /// Returns the OBLE slider value
        /// </returns>
        public async Task<int> ReadObleVolume()
        {
            try
            {
                if (this._pairedHis.LeftHi != null)
                {
                    // A failed read stores null, which makes GetObleSliderValue return -1 for that
                    // configuration.
                    this._leftOble = await this.ReadObleVolume(this._pairedHis.LeftHi);
                }

                if (this._pairedHis.RightHi != null)
                {
                    this._rightOble = await this.ReadObleVolume(this._pairedHis.RightHi);
                }

                return this.GetObleSliderValue();
            }
            catch (ArgumentNullException argumentNullException)
            {
                Log.Exception(argumentNullException);
                throw new BluetoothLeException("ArgumentNullException occured in ReadObleVolume", argumentNullException);
            }
            catch (ArgumentException argumentException)
            {
                Log.Exception(argumentException);
                throw new BluetoothLeException("ArgumentException occured in ReadObleVolume", argumentException);
            }
        }

        /// <summary>
        /// Returns recently fetched OBLE slider value
        /// </summary>
        /// <returns>
        /// Returns recently fetched OBLE slider value
        /// </returns>
        public int GetLatestObleVolume()
        {
            return this.GetObleSliderValue();
        }

        /// <summary>
        /// Request to register the OBLE volume updates of passed HI
        /// </summary>
        /// <param name="hi">
        /// Specifies the hearing instrument device
        /// </param>
        /// <returns>
        /// Returns true if register for OBLE volume is successful
        /// </returns>
        public async Task<bool> RegisterObleVolume(IDevice hi)
        {
            if (hi != null)
            {
                var obleVolumeCharacteristic = this._pairedHis.GetCharacteristic(hi, ObleCharacteristicUuid);
                return await this._bleAdapter.StartNotify(obleVolumeCharacteristic, this.ObleVolumeNotificationReceived);
            }

            return false;
        }

        /// <summary>
        /// Request to unregister the OBLE volume updates of passed HI
        /// </summary>
        /// <param name="hi">
        /// Specifies the hearing instrument device
        /// </param>
        public async Task UnRegisterObleVolume(IDevice hi)
        {
            if (hi != null)
            {
                var obleVolumeCharacteristic = this._pairedHis.GetCharacteristic(hi, ObleCharacteristicUuid);
                this._bleAdapter.StopNotify(obleVolumeCharacteristic);
            }
        }

        /// <summary>
        /// Converts valid slider value to OBLE sound command
        /// </summary>
        /// <param name="obleSliderValue">
        /// Holds OBLE Slider value
        /// </param>
        public void SendObleVolumeCommand(int obleSliderValue)
        {
            // Slider 0 sends step 0 with mute on. Any other value sends slider-1, so slider 5
            // becomes step 4 with mute off. A negative or over-255 input wraps when cast to byte.
            var obleVolume = obleSliderValue == 0
                                 ? (byte)0
                                 : (byte)(obleSliderValue - 1);
            var muteState = obleSliderValue == 0
                                ? EnumObleMuteState.On
                                : EnumObleMuteState.Off;

            this._bleDeviceAccess.SendObleVolumeCommand(obleVolume, muteState);
        }

        /// <summary>
        /// Holds the logic to process the notification if OBLE volume is changed.
        /// </summary>
        /// <param name="characteristicUuid">
        /// Specifies the characteristic Uuid for which notification received.
        /// </param>
        /// <param name="hiId">
        /// Holds the hearing instrument Id which sent this notification.
        /// </param>
        /// <param name="data">
        /// Holds the raw data received with the notification.
        /// </param>
        private void ObleVolumeNotificationReceived(string characteristicUuid, string hiId, byte[] data)
        {
            var earSide = this.GetEarSide(hiId);
            // Payloads of the wrong length are ignored, but the UI is still notified with the
            // current cached value.
            if (data != null && ObleVolumeDataLength == data.Length)
            {
                if (earSide == EnumEarSide.EarSideLeft)
                {
                    this._leftOble = data;
                }
                else if (EnumEarSide.EarSideRight == earSide)
                {
                    this._rightOble = data;
                }
            }

            this._bleNotificationManager.NotifyUi(characteristicUuid, this.GetObleSliderValue());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the OBLE volume of given device 
        /// </summary>
        /// <param name="hi">
        /// Specifies the device
        /// </param>
        /// <returns>
        /// Returns OBLE steps
        /// </returns>
        private async Task<byte[]> ReadObleVolume(IDevice hi)
        {
            try
            {
                if (hi != null)
                {
                    var service = await this._bleAdapter.GetService(hi, Services.TaltalinHi);
                    var charactersticUuid = await this._bleAdapter.GetCharacteristic(service, ObleCharacteristicUuid);
                    // Returns the raw bytes without a length check. GetObleSliderValue validates
                    // the length later.
                    return await this._bleAdapter.Read(charactersticUuid);
                }
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                Log.Exception(bluetoothLeException);
            }

            return null;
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

        /// <summary>
        /// Gets OBLE slider value
        /// </summary>
        /// <returns>
        /// Returns valid OBLE slider value
        /// </returns>
        private int GetObleSliderValue()
        {
            var sliderValue = -1;
            var isMuted = -1;
            // The configured paired side decides which cached buffers are used, not which devices
            // are actually connected.
            if (EnumEarSide.EarSideBoth == this._configurationManager.PairedHiSide)
            {
                if (this._leftOble != null && this._rightOble != null
                    && ObleVolumeDataLength == this._leftOble.Length && ObleVolumeDataLength == this._rightOble.Length)
                {
                    // Average of both steps, truncated. For example, 5 and 8 give 6.5, which
                    // becomes 6.
                    sliderValue = (int)((this._leftOble[0] + this._rightOble[0]) / 2.0);
                    // A mute byte of 1 on either side yields 1 after the OR. Byte 1 appears to be
                    // 1 for unmuted, given the mapping below.
                    isMuted = this._leftOble[1] | this._rightOble[1];
                }
            }
            else if (this._configurationManager.PairedHiSide == EnumEarSide.EarSideLeft)
            {
                if (this._leftOble != null && ObleVolumeDataLength == this._leftOble.Length)
                {
                    sliderValue = this._leftOble[0];
                    isMuted = this._leftOble[1];
                }
            }
            else if (EnumEarSide.EarSideRight == this._configurationManager.PairedHiSide)
            {
                if (this._rightOble != null && ObleVolumeDataLength == this._rightOble.Length)
                {
                    sliderValue = this._rightOble[0];
                    isMuted = this._rightOble[1];
                }
            }

            // Mute flag 1 shifts the step up by one to match the slider, so step 4 becomes slider
            // 5. Flag 0 forces slider 0, and any other flag leaves the raw step unchanged.
            if (1 == isMuted)
            {
                sliderValue = sliderValue + 1;
            }
            else if (isMuted == 0)
            {
                sliderValue = 0;
            }

            return sliderValue;
        }

        #endregion
    }
}
