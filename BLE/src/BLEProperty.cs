/*
 * Characteristic capability bits in a ulong flags enum; members combine with OR, e.g. Read |
 * Notify = 2 + 16 = 18.
 */
using System;

namespace BLE
{
    [Flags]
    public enum BLEProperty : ulong {
        None = 0,
        Broadcast = 1,
        Read = 2,
        WriteWithoutResponse = 4,
        Write = 8,
        Notify = 16,
        Indicate = 32,
        AuthenticatedSignedWrites = 64,
        ExtendedProperties = 128,
        NotifyEncryptionRequired = 256,
        IndicateEncryptionRequired = 512
    }
}
