namespace BluetoothLE.Core.BusinessLayer.Communication
{
    using System.Collections.Generic;

    using Foundation.Core.BusinessLayer.Configuration;

    using Plugin.BLE.Abstractions.Contracts;

    /// <summary>
    /// Represents a collection of paired hearing instruments devices.
    /// </summary>
    /// 
    /// <remarks>
    /// This collection adds one HI device at a time based on the given <see cref="EnumEarSide"/>
    /// which represents left or right HI device.
    /// </remarks>
    /// 
    /// <example>
    /// Example to store HI devices in a collection:
    /// <code>
    /// var hiCollection = new PairedHis();
    /// hiCollection.SetHi(EnumEarSide.EarSideLeft, leftHiDevice);
    /// hiCollection.SetHi(EnumEarSide.EarSideRight, rightHiDevice);
    /// </code>
    /// 
    /// Example to get HI devices from the collection:
    /// <code>
    /// var hiDevices = hiCollection.GetList();
    /// </code>
    /// </example>
    public class PairedHis
    {
        #region Fields
        /// <summary>
        /// Characteristic caches are keyed by UUID string per side. They are not cleared when
        /// devices change; ClearCharacteristics must be called for that.
        /// </summary>
        private readonly IDictionary<string, ICharacteristic> _leftCharacteristics = new Dictionary<string, ICharacteristic>();

        private readonly IDictionary<string, ICharacteristic> _rightCharacteristics = new Dictionary<string, ICharacteristic>();
        #endregion

        #region Properties

        /// <summary>
        /// Holds the data access object (DAO) for left hearing instrument.
        /// </summary>
        public IDevice LeftHi { get; set; }

        /// <summary>
        /// Holds the data access object (DAO) for right hearing instrument.
        /// </summary>
        public IDevice RightHi { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the specified hearing instrument.
        /// </summary>
        /// <param name="earSide">
        /// Specifies the ear side.
        /// </param>
        /// <param name="hiDevice">
        /// Specifies the HI device.
        /// </param>
        public void SetHi(EnumEarSide earSide, IDevice hiDevice)
        {
            if (earSide == EnumEarSide.EarSideLeft)
            {
                this.LeftHi = hiDevice;
            }
            else if (EnumEarSide.EarSideRight == earSide)
            {
                this.RightHi = hiDevice;
            }
        }

        /// <summary>
        /// Gets the specified hearing instrument.
        /// </summary>
        /// <param name="earSide">
        /// Specifies the ear side.
        /// </param>
        /// <returns>
        /// Returns device instance.
        /// </returns>
        public IDevice GetHi(EnumEarSide earSide)
        {
            if (earSide == EnumEarSide.EarSideLeft)
            {
                return this.LeftHi;
            }

            if (EnumEarSide.EarSideRight == earSide)
            {
                return this.RightHi;
            }

            return null;
        }

        /// <summary>
        /// Gets the list of hearing instruments for the specified ear side.
        /// </summary>
        /// <param name="earSide">Holds the <see cref="EnumEarSide"/>.</param>
        /// <returns>Returns list of hearing instruments.</returns>
        public IList<IDevice> GetList(EnumEarSide earSide)
        {
            IList<IDevice> hiList = new List<IDevice>();

            // Order is always left then right, and null sides are skipped. EarSideUnknown yields
            // an empty list.
            if (EnumEarSide.EarSideBoth == earSide)
            { 
                if (this.LeftHi != null)
                {
                    hiList.Add(this.LeftHi);
                }
                if (this.RightHi != null)
                {
                    hiList.Add(this.RightHi);
                }
            }
            else if (earSide == EnumEarSide.EarSideLeft)
            {
                if (this.LeftHi != null)
                {
                    hiList.Add(this.LeftHi);
                }
            }
            else if (EnumEarSide.EarSideRight == earSide)
            {
                if (this.RightHi != null)
                {
                    hiList.Add(this.RightHi);
                }
            }

            return hiList;
        }

        /// <summary>
        /// Gets a list of hearing instruments.
        /// </summary>
        /// <returns>Returns hearing instruments.</returns>
        public IList<IDevice> GetList()
        {
            IList<IDevice> hiList = new List<IDevice>();

            if (this.LeftHi != null)
            {
                hiList.Add(this.LeftHi);
            }

            if (this.RightHi != null)
            {
                hiList.Add(this.RightHi);
            }

            return hiList;
        }

        /// <summary>
        /// Resets the instances of hearing instruments.
        /// </summary>
        public void ResetHis()
        {
            this.LeftHi = null;
            this.RightHi = null;
        }

        /// <summary>
        /// Returns right hearing instrument device
        /// If right hearing instrument not available, returns left hearing instrument device
        /// </summary>
        /// <returns>Returns right or left hearing instrument</returns>
        public IDevice GetMasterHi()
        {
            // Right is preferred as master whenever present.
            return this.RightHi ?? this.LeftHi;
        }

        /// <summary>
        /// Gets the Characteristic for the hearing instrument device passed.
        /// </summary>
        /// <param name="hiDevice">Device information</param>
        /// <param name="characteristicsId">Unique Id of Characteristic</param>
        /// <returns>Characteristic data</returns>
        public ICharacteristic GetCharacteristic(IDevice hiDevice, string characteristicsId)
        {
            ICharacteristic characteristic = null;
            // Matches by device Id, not reference. A null hiDevice throws. An unknown device
            // returns null.
            if (this.LeftHi != null && this.LeftHi.Id == hiDevice.Id)
            {
                this._leftCharacteristics.TryGetValue(characteristicsId, out characteristic);
            }
            else if (this.RightHi != null && this.RightHi.Id == hiDevice.Id)
            {
                this._rightCharacteristics.TryGetValue(characteristicsId, out characteristic);
            }

            return characteristic;
        }

        /// <summary>
        /// Sets the Characteristic for the hearing instrument device passed.
        /// </summary>
        /// <param name="hiDevice">Device information</param>
        /// <param name="characteristicsId">Unique Id of Characteristic</param>
        /// <param name="characteristic">Characteristic value</param>
        public void SetCharacteristic(IDevice hiDevice, string characteristicsId, ICharacteristic characteristic)
        {
            if (this.LeftHi != null && this.LeftHi.Id == hiDevice.Id)
            {
                // The first characteristic stored for a UUID wins. Later ones are silently ignored
                // until ClearCharacteristics.
                if (!this._leftCharacteristics.ContainsKey(characteristicsId))
                {
                    this._leftCharacteristics.Add(characteristicsId, characteristic);
                }
            }
            else if (this.RightHi != null && this.RightHi.Id == hiDevice.Id)
            {
                if (!this._rightCharacteristics.ContainsKey(characteristicsId))
                {
                    this._rightCharacteristics.Add(characteristicsId, characteristic);
                }
            }
        }

        /// <summary>
        /// Clears the characteristics cache of paired hearing instruments.
        /// </summary>
        public void ClearCharacteristics()
        {
            this._leftCharacteristics.Clear();
            this._rightCharacteristics.Clear();
        }
        #endregion
    }
}
