/*
 * Decodes a data logging area whose layout depends on its length: 40 bytes for the P4/P5 form and
 * 12 bytes for the P6 form. Each value is a 32-bit dword at a fixed dword index, read with
 * BitConverter.ToUInt32. Time values have their 16-bit halves swapped, are clamped to 0x7FFFFFFF
 * and are scaled by 4.99968 into seconds. Getters return 0 when the layout does not support a
 * value, and ToString prints only the sections the detected layout has.
 */
using System;
using System.Text;

namespace BLE.HI
{
    public class GNReadDatalogAreaResult : PlatformProperty
    {
        /// <summary>
        /// Labels line up with preset indexes 0 to 6 as used by GetUseTimePerPreset.
        /// </summary>
        private static readonly string[] LABELS_FOR_PRESETS = { "P1", "P2", "P3", "P4", "AP", "SAS", "BTB" };
        private const int NB_OF_HI_PRESETS = 7;

        private const byte DATA_LOGGING_AREA_LENGTH_P4_P5 = 40;
        private const byte DATA_LOGGING_AREA_LENGTH_P6 = 12;

        /// <summary>
        /// These are dword indexes, multiplied by sizeof(UInt32) to get a byte offset; for example,
        /// index 9 becomes byte 36.
        /// </summary>
        private const byte TOTAL_USE_TIME_DWORD_OFFSET = 0;
        private const byte USE_TIME_PER_PRESET_DWORD_OFFSET = 1;
        private const byte TIMER_PROGRESS_DWORD_OFFSET = 1;
        private const byte SATISFY_PROGRESS_DWORD_OFFSET_P4_P5 = 9;
        private const byte SATISFY_PROGRESS_DWORD_OFFSET_P6 = 2;
        private const uint SATISFY_PROGRESS_LOCAL_MASK = 0x0000FFFF;
        private const uint SATISFY_PROGRESS_REMOTE_MASK = 0xFFFF0000;

        /// <summary>
        /// Exchanges the 16-bit halves, so 0x12345678 becomes 0x56781234.
        /// </summary>
        private uint SwapWords( uint value)
        {
            return ((value & SATISFY_PROGRESS_LOCAL_MASK) << 16) + ((value & SATISFY_PROGRESS_REMOTE_MASK) >> 16);
        }
        private uint Crop32Bit( uint value)
        {
            // cast uint to int and check for negative.
            if ((value & 0x80000000) == 0)
            {
                return value;
            }
            else
            {
                // Any value with the top bit set becomes 0x7FFFFFFF, the largest value that stays
                // non-negative as an int.
                return 0x7fffffff;
            }
        }
        private uint CoyoteTime2Seconds(uint coyoteTime)
        {
            // Each raw unit counts as 4.99968 seconds and the product is truncated; for example,
            // 100 units give 499 seconds.
            return (uint)(Crop32Bit(coyoteTime) * 4.99968);
        }

        public uint GetTotalUseTime()
        {
            // Only the two known lengths are decoded. In both layouts the total use time is the
            // first dword.
            if (Data != null && (this.IsP4P5() || this.IsP6()))
            {
                uint rawData = BitConverter.ToUInt32(Data, TOTAL_USE_TIME_DWORD_OFFSET * sizeof(UInt32));
                uint swappedData = SwapWords(rawData);
                return CoyoteTime2Seconds(swappedData);
            }
            return 0;
        }

        private bool IsP4P5()
        {
            return Data != null && Data.Length == DATA_LOGGING_AREA_LENGTH_P4_P5;
        }

        private bool IsP6()
        {
            return Data != null && Data.Length == DATA_LOGGING_AREA_LENGTH_P6;
        }

        public bool IsUseTimePerPresetSupported
        {
            get { return IsP4P5(); }
        }

        public uint GetUseTimePerPreset(byte presetIndex)
        {
            if (this.IsUseTimePerPresetSupported && presetIndex < NB_OF_HI_PRESETS)
            {
                // Preset i sits at dword 1 + i, so the seven presets fill bytes 4 to 31 of the
                // 40-byte layout.
                uint rawData = BitConverter.ToUInt32(Data, ((USE_TIME_PER_PRESET_DWORD_OFFSET + presetIndex) * sizeof(UInt32)));
                uint swappedData = SwapWords(rawData);
                return CoyoteTime2Seconds(swappedData);
            }
            return 0;
        }

        public bool IsTimerProgressSupported
        {
            get { return IsP6(); }
        }

        public uint GetTimerProgress()
        {
            if (this.IsTimerProgressSupported)
            {
                // Timer progress is word-swapped but not converted to seconds; it sits at bytes 4
                // to 7 of the 12-byte layout.
                return SwapWords(BitConverter.ToUInt32(Data, TIMER_PROGRESS_DWORD_OFFSET * sizeof(UInt32)));
            }
            return 0;
        }

        /// <summary>
        /// This dword is returned without a word swap: the local part is its low 16 bits and the
        /// remote part its high 16 bits. It sits at bytes 36 to 39 in P4/P5 and bytes 8 to 11 in
        /// P6.
        /// </summary>
        private uint GetSatisfyProgress()
        {
            if (this.IsP4P5())
            {
                return BitConverter.ToUInt32(Data, SATISFY_PROGRESS_DWORD_OFFSET_P4_P5 * sizeof(UInt32));
            }
            else if (this.IsP6())
            {
                return BitConverter.ToUInt32(Data, SATISFY_PROGRESS_DWORD_OFFSET_P6 * sizeof(UInt32));
            }
            return 0;
        }

        public UInt16 GetSatisfyProgressLocal()
        {
            return (UInt16)(GetSatisfyProgress() & SATISFY_PROGRESS_LOCAL_MASK);
        }

        public UInt16 GetSatisfyProgressRemote()
        {
            // Swapping moves the high half down so the low mask can extract it; for example,
            // 0xAAAA5555 gives 0xAAAA.
            return (UInt16)(SwapWords(GetSatisfyProgress()) & SATISFY_PROGRESS_LOCAL_MASK);
        }

        private String FormatUseTime(uint useTime)
        {
            // Prints the raw seconds followed by hours, minutes and seconds; for example, 3725
            // gives "  3725   1h02m05s".
            return String.Format("{0,6} {1,3}h{2,2}m{3,2}s", useTime, useTime / 3600, ((useTime % 3600) / 60).ToString("D2"), ((useTime % 3600) % 60).ToString("D2"));
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            // The total use time line is always printed, and it shows 0 when the length matches
            // neither layout.
            str.AppendFormat("Use Time Tot.: {0}\n", FormatUseTime(this.GetTotalUseTime()));

            if (this.IsUseTimePerPresetSupported)
            {
                for (byte i = 0; i < NB_OF_HI_PRESETS; i++)
                {
                    str.AppendFormat("Use Time {0,-3} : {1}\n", LABELS_FOR_PRESETS[i], FormatUseTime(GetUseTimePerPreset(i)));
                }
            }

            if (this.IsTimerProgressSupported)
            {
                str.AppendFormat("Timer Progr. : 0x{0}\n", GetTimerProgress().ToString("X8"));
            }

            str.AppendFormat("Sat Progr Loc: 0x{0}\n", GetSatisfyProgressLocal().ToString("X4"));
            str.AppendFormat("Sat Progr Rem: 0x{0}", GetSatisfyProgressRemote().ToString("X4"));

            return str.ToString();
        }
    }
}
