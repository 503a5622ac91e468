/*
 * Contract for a descriptor: its UUID and its owning characteristic.
 */
using System;

namespace BLE
{
    public interface IBLEDescriptor
    {
        IBLECharacteristics Characteristic { get; }
        Guid UUID { get; }
    }
}
