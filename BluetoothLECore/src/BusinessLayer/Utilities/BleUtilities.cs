/*
 * Maps settings indexes to values, builds a brand-specific pairing address, measures the gap
 * between two times and forwards firmware version checks to TaltalinHiService. The two lookup
 * tables are filled in the constructor and read by index. An index out of range is logged and
 * returns -1 instead of throwing.
 */
using System;
using Foundation.Core.BusinessLayer;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using BluetoothLE.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Utilities
{
    public class BleUtilities
    {
        private const string LogTag = "BLE Utilities";
        /// <summary>
        /// Returned by both index lookups for any index outside 0 to 3.
        /// </summary>
        private const int InvalidValue = -1;
        private readonly IFoundationConfigurationManager _foundationConfigurationManager;

        public BleUtilities(IFoundationConfigurationManager foundationConfigurationManager)
        {
            _foundationConfigurationManager = foundationConfigurationManager;
            // Indexes 0 to 3 map to these values; for example, index 2 gives 5 here and 12 for the
            // power-on delay.
            LowBatteryIntervalValues = new[] {1, 3, 5, 7};
            PowerOnDelayValues = new[] {0, 6, 12, 18};
        }

        public int[] LowBatteryIntervalValues { get; }

        public int[] PowerOnDelayValues { get; }

        /// <summary>
        ///     Gets the power on delay value
        /// </summary>
        /// <param name="powerOnDelayIndex"></param>
        /// <returns></returns>
        public int GetPowerOndelayValue(int powerOnDelayIndex)
        {
            try
            {
                return PowerOnDelayValues[powerOnDelayIndex];
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                // An index such as 4 or -1 throws IndexOutOfRangeException, which ends here.
                return InvalidValue;
            }
        }

        /// <summary>
        ///     Get the low battery interval value
        /// </summary>
        /// <param name="lowBatteryIntervalIndex"></param>
        /// <returns></returns>
        public int GetLowBatteryIntervalValue(int lowBatteryIntervalIndex)
        {
            try
            {
                return LowBatteryIntervalValues[lowBatteryIntervalIndex];
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return InvalidValue;
            }
        }

        /// <summary>
        /// Generate branded pairing address based on addr and configured brand.
        /// </summary>
        /// <param name="addr"></param>
        /// <returns>Random address[8bit] + (brand * 16) address</returns>
        public byte GetBrandedPairingAddress(byte addr)
        {
            var brand = _foundationConfigurationManager.AppBrand;
            // The brand is cast to byte, multiplied by 16 as an int, added to addr and truncated
            // back to byte, so the result wraps at 256: addr 5 with brand 2 gives 37, and addr 250
            // with brand 1 gives 10.
            return (byte) (addr + ((byte) brand * 16));
        }

        /// <summary>
        /// Argument order does not matter because Duration makes the span positive. Only the hour,
        /// minute and second components are summed, so whole days and fractions of a second are
        /// dropped: a gap of 1 day, 2 minutes and 3.7 seconds yields 123.
        /// </summary>
        public int DifferenceInSeconds(DateTime time1, DateTime time2)
        {
            Log.Message(string.Format("{0} time1 : {1} time2 : {2}", LogTag, time1.ToString(), time2.ToString()));
            int differneceInSeconds;
            int hours, minutes, seconds;

            TimeSpan differnceResult;
            differnceResult = time1.Subtract(time2);
            differnceResult = differnceResult.Duration();
            hours = differnceResult.Hours;
            differnceResult = time1.Subtract(time2);
            differnceResult = differnceResult.Duration();
            minutes = differnceResult.Minutes;
            differnceResult = time1.Subtract(time2);
            differnceResult = differnceResult.Duration();
            seconds = differnceResult.Seconds;
            differneceInSeconds = (hours * 60 * 60 + minutes * 60 + seconds);
            Log.Message(string.Format("{0} Differnce in seconds : {1}", LogTag, differneceInSeconds));
            return differneceInSeconds;
        }

        /// <summary>
        /// Check if the firmware version is a higher one
        /// </summary>
        /// <param name="firmwareVersion"></param>
        /// <param name="supportedLowerMinorVersion"></param>
        /// <returns></returns>
        public bool IsHigherFirwareVersion(string firmwareVersion, int supportedLowerMinorVersion)
        {
            // Pattern of the FW version is HI_PLUS-HW_ASIC-FW_MAJOR_VERSION.FW_MINOR_VERSION.SPC.SPCD
            return TaltalinHiService.IsHigherFirwareVersion(firmwareVersion, supportedLowerMinorVersion);
        }
    }
}
