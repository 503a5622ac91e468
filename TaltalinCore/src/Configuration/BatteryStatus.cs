/*
 * Wraps a battery level byte and converts it implicitly to and from int, byte and string, so
 * callers can pass plain numbers or text wherever a status is expected. Equality compares only the
 * stored byte.
 */
using System;

namespace Taltalin.Core.Configuration
{
    public struct BatteryStatus
    {
        public const int MinValue = 0;
        public const int MaxValue = 100;

        public byte Value { get; set; }

        public static implicit operator int(BatteryStatus value)
        {
            return value.Value;
        }

        public static implicit operator byte(BatteryStatus value)
        {
            return value.Value;
        }

        public static implicit operator BatteryStatus(byte value)
        {
            return new BatteryStatus(){Value = value};
        }

        public static implicit operator BatteryStatus(int value)
        {
            // Convert.ToByte throws OverflowException for values outside 0 to 255, so 300 fails
            // here while 100 becomes a byte of 100.
            byte val = Convert.ToByte(value);
            return new BatteryStatus() { Value = val };
        }

        public static implicit operator string(BatteryStatus value)
        {
            return value.Value.ToString();
        }

        public override string ToString()
        {
            // Returning this goes through the implicit string conversion above.
            return this;
        }

        public static bool operator==(BatteryStatus status1, BatteryStatus status2)
        {
            return (status1.Value == status2.Value);
        }

        public static bool operator !=(BatteryStatus status1, BatteryStatus status2)
        {
            return !(status1 == status2);
        }
    }
}
