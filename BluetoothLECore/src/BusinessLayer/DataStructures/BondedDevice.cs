using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// A bonded device entry: its address bytes, handle and type.
    /// </summary>
    public class BondedDevice
    {
        #region Public Fields

        public byte[] DeviceAddress;
        public byte DeviceHandle;
        public EnumBondedDeviceType DeviceType;

        #endregion Public Fields
    }
}
