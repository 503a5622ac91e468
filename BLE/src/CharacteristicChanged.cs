/*
 * Handler type for IBLECharacteristics.OnCharacteristicChanged, receiving the changed
 * characteristic.
 */
namespace BLE {
    public delegate void CharacteristicChanged(IBLECharacteristics characteristics);
}
