using System;
using CyveZo.XPlatform.BleIdentifier;

namespace CyveZo.XPlatform.ADL
{
    /// <summary>
    /// The usage (ADL) figures read from a hearing instrument.
    /// </summary>
    public abstract class ADLPropertiesBase
    {
        /// <summary>
        /// Total wearing time in hours.
        /// </summary>
        public double TotalUseTime { get; set; }
    }

    public class ADLProperties : ADLPropertiesBase
    {
    }

    public static class ADLHelper
    {
        /// <summary>
        /// One instrument time unit in seconds.
        /// </summary>
        private const double SecondsPerTimeUnit = 4.99968;

        /// <summary>
        /// The first double word holds the total use time in instrument time units, its two 16-bit
        /// halves swapped, on every algorithm package; values with the top bit set are clamped.
        /// No data gives null.
        /// </summary>
        public static ADLPropertiesBase GetADLPropertiesFromRawBytes(byte[] data, AlgoPackage algoPackage)
        {
            if (data == null || data.Length < 4)
            {
                return null;
            }
            var raw = BitConverter.ToUInt32(new byte[] { data[2], data[3], data[0], data[1] }, 0);
            var units = (raw & 0x80000000) != 0 ? int.MaxValue : raw;
            return new ADLProperties { TotalUseTime = units * SecondsPerTimeUnit / 3600 };
        }
    }
}
