using System;

namespace CyveZo.XPlatform.BleIdentifier
{
    /// <summary>
    /// The brand byte of the instrument's brand-id property.
    /// </summary>
    public enum Brand : byte
    {
        GNHearing = 0,
        CyveZo = 1,
        Obrirex = 2,
        Fenvora = 3,
        PartnerBrandA = 4,
        PartnerBrandB = 5
    }

    /// <summary>
    /// The calibration power level (receiver and style) of an instrument.
    /// </summary>
    public enum DeviceConfiguration : byte
    {
        Standard = 0,
        Power = 1,
        RIT = 2,
        RITESuperPower = 3,
        RIC = 4,
        BTE = 5,
        ITE = 6,
        IIC = 7,
        CIC = 8
    }

    public enum BatterySize
    {
        Size10 = 0,
        Size312 = 1,
        Size13 = 2,
        RechargeableBatteryPack = 3,
        Rechargeable = RechargeableBatteryPack
    }

    /// <summary>
    /// The instrument's algorithm package, which fixes how its ADL data is laid out.
    /// </summary>
    public enum AlgoPackage
    {
        P6P7,
        D1
    }

    /// <summary>
    /// Reads the device id an instrument advertises: the lowest two decimal digits are the battery
    /// size, the digits above them the model number (e.g. 96103: model 961, battery 312).
    /// </summary>
    public class BleIdentifier
    {
        public BleIdentifier()
        {
        }

        public BleIdentifier(int deviceId) : this(deviceId, Brand.CyveZo)
        {
        }

        public BleIdentifier(int deviceId, Brand brand)
        {
            DeviceId = deviceId;
            Brand = brand;
        }

        public int DeviceId { get; }

        public Brand Brand { get; } = Brand.CyveZo;

        public DeviceConfiguration CalibrationPowerlevel { get; set; }

        public int ModelNumber => DeviceId / 100;

        public BatterySize BatterySize
        {
            get
            {
                var code = DeviceId % 100;
                return Enum.IsDefined(typeof(BatterySize), code) ? (BatterySize)code : BatterySize.Size312;
            }
        }

        /// <summary>
        /// The model and the two-digit code of the power level, e.g. "961 02".
        /// </summary>
        public string ToDeviceName()
        {
            return $"{ModelNumber} {(int)CalibrationPowerlevel:D2}";
        }

        /// <summary>
        /// The brand, the model and the four-digit id version, e.g. "CyveZo 961 9610".
        /// </summary>
        public string ToDeviceNameWithBrandAndVersionInfo()
        {
            return $"{Brand} {ModelNumber} {(DeviceId / 10) % 10000:D4}";
        }
    }
}
