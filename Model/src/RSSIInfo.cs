/*
 * Pairs a current and a moving-average signal strength in dB, clamped to the HearingGlobals
 * no-signal and full-signal limits, and derives percentages from them. The constructor and both
 * setters clamp. default(RSSIInfo) bypasses the constructor and holds 0 in both fields without
 * clamping.
 */
using System;

namespace Model
{
    public struct RSSIInfo
    {
        private int currentValuedB;
        private int movingAveragedB;

        public int CurrentValuedB
        {
            get { return currentValuedB; }
            set { currentValuedB = ConvertdBValueToValidRange(value); }
        }
        public int CurrentValuePercent
        {
            get { return ConvertRSSIdBToPercent(CurrentValuedB); }
        }
        public int MovingAveragedB
        {
            get { return movingAveragedB; }
            set { movingAveragedB = ConvertdBValueToValidRange(value); }
        }
        public int MovingAveragePercent
        {
            get { return ConvertRSSIdBToPercent(MovingAveragedB); }
        }

        public RSSIInfo(int currentValuedB, int movingAveragedB)
        {
            this.currentValuedB = ConvertdBValueToValidRange(currentValuedB);
            this.movingAveragedB = ConvertdBValueToValidRange(movingAveragedB);
        }

        public static RSSIInfo Default()
        {
            return new RSSIInfo(HearingGlobals.RSSINoSignalInDb, HearingGlobals.RSSINoSignalInDb);
        }

        /// <summary>
        /// Same as Default, with both values at the no-signal limit.
        /// </summary>
        public static RSSIInfo NoSignal()
        {
            return Default();
        }

        public static RSSIInfo FullSignal()
        {
            return new RSSIInfo(HearingGlobals.RSSIFullSignalInDb, HearingGlobals.RSSIFullSignalInDb);
        }

        public override String ToString()
        {
            return String.Format("(CurrentValuedB={0}dB, CurrentValuePercent={1}%, MovingAveragedB={2}dB, MovingAveragePercent={3}%)",
                    CurrentValuedB, CurrentValuePercent, MovingAveragedB, MovingAveragePercent);
        }

        /// <summary>
        /// Used by the constructor and both setters, so no stored value can pass either limit
        /// through them.
        /// </summary>
        private static int ConvertdBValueToValidRange(int dBValue)
        {
            if (dBValue < HearingGlobals.RSSINoSignalInDb)
            {
                return HearingGlobals.RSSINoSignalInDb;
            }
            else if (dBValue > HearingGlobals.RSSIFullSignalInDb)
            {
                return HearingGlobals.RSSIFullSignalInDb;
            }
            else
            {
                return dBValue;
            }
        }
        private static int ConvertRSSIdBToPercent(int valuedB)
        {
            // 0 dB, which default(RSSIInfo) holds, reports 0 percent instead of going through the
            // formula.
            if (valuedB == 0)
            {
                return 0;
            }
            // Linear scale on which -108 maps to 0 and -32 maps to 100; for example, -70 gives 100
            // × 38 / 76 = 50.
            return (int)Math.Round(100.0 * ((valuedB - -108.0) / 76.0));
        }

        public Boolean Equals(RSSIInfo other)
        {
            return this == other;
        }
        public override Boolean Equals(object obj)
        {
            return obj is RSSIInfo && this == (RSSIInfo)obj;
        }
        public static Boolean operator ==(RSSIInfo x, RSSIInfo y)
        {
            // Compares the clamped dB values; the percentages follow from them, so they need no
            // separate check.
            return x.CurrentValuedB == y.CurrentValuedB && x.MovingAveragedB == y.MovingAveragedB;
        }
        public static Boolean operator !=(RSSIInfo x, RSSIInfo y)
        {
            return !(x == y);
        }
        public override int GetHashCode()
        {
            // Hashes the same two fields that == compares.
            return new { x1 = this.CurrentValuedB, x2 = this.MovingAveragedB }.GetHashCode();
        }
    }
}
