/*
 * Lists the states a Bluetooth LE adapter can report, from None through TurningOn, On, TurningOff
 * and Off.
 */
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace Taltalin.Core.Bluetooth
{
    public enum BluetoothLeState
    {
        None,
        Unknown,
        Unavailable,
        Unauthorized,
        TurningOn,
        On,
        TurningOff,
        Off,

    }
}
