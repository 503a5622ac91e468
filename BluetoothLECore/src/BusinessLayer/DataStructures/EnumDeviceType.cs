namespace BluetoothLE.Core.BusinessLayer.DataStructures.EnumDeviceType
{
    /// <summary>
    /// Kinds of bonded accessory, numbered as the bonded-device record's type byte
    /// (EnumBondedDeviceType): a TV box streams as a VCS streaming device.
    /// </summary>
    public enum EnumDeviceType
    {
        PhoneClip = 1,
        Tvbox = 2
    }
}
