/*
 * Loads per-side hearing-aid usage data and converts it into usage times and a fitting date. For
 * each side present and due for refresh, Init reads a total-use-hours value: P4 and P5 instruments
 * read it directly from a GATT characteristic of the GN service, and the others read raw ADL bytes
 * that ADLHelper parses for the instrument's algorithm package. The loaded properties and refresh
 * timestamps are then turned into per-side SDKUsage values in seconds. In a pair, the reported
 * usage is the average of both sides, and only when both sides have loaded data.
 */
using CyveZo.XPlatform.ADL;
using CyveZo.XPlatform.BleIdentifier;
using CyveZo.XPlatform.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Model;
using Common;
using SdkManager;
using BLE;
using IHearingSystem = Model.IHearingSystem;

namespace Dranoza.Sdk
{
    public class GnHearingSystemUsage : HearingSystemUsage
    {
        /// <summary>
        /// Converts the loaded hours back to seconds for SDKUsage.
        /// </summary>
        private const int SECONDS_IN_AN_HOUR = 3600;

        private IHearingSystem GnSystem;

        /// <summary>
        /// Stay null until loaded; while null, the matching per-side usage is an empty SDKUsage.
        /// </summary>
        private ADLPropertiesBase AdlPropertiesLeft;
        private ADLPropertiesBase AdlPropertiesRight;

        internal GnHearingSystemUsage(IHearingSystem system)
        {
            LogUtils.SdkLog(this, "GnHearingSystemUsage");
            GnSystem = system;
        }

        /// <summary>
        /// A value with bit 31 set is negative as an int and is replaced by int.MaxValue; for
        /// example, -1 becomes 2147483647, while non-negative input passes unchanged.
        /// </summary>
        internal static int Crop32Bit(int input)
        {
            if ((input & 0x80000000) != 0)
                return int.MaxValue;

            return input;
        }

        /// <summary>
        /// Each unit counts as 4.99968 seconds; for example, 720 gives about 3599.77 seconds.
        /// </summary>
        internal static TimeSpan TimeCoy2TimeSeconds(int timecoy)
        {
            return TimeSpan.FromSeconds(Crop32Bit(timecoy) * 4.99968);
        }

        /// <summary>
        /// Returns null when the instrument, its platform binding, the GN service or the
        /// characteristic is missing; otherwise only TotalUseTime is filled in.
        /// </summary>
        private async Task<ADLProperties> GetAdlPropertiesForP4P5(IHearingInstrument instrument)
        {
            ADLProperties adlProperties = null;
            if (instrument == null)
            {
                return adlProperties;
            }

            var connManager = await Common.Singleton.Get<IConnectionManager>();
            var hipb = connManager.GetHIPlatformBindingForHI(instrument);

            if (hipb?.HIPlatform != null)
            {
                var device = hipb.HIPlatform.Device;
                var service = (await device.DiscoverServices(new List<Guid>()
                {
                    GNConstants.GNService
                })).FirstOrDefault();
                if (service != null)
                {
                    var dataArea = (await service.DiscoverCharacteristics(new List<Guid>()
                    {
                        Guid.Parse("3e251569-9a5e-4b05-8e97-d6420ae28be4") //Profile_Char_Data_Area_UUID
                    })).FirstOrDefault();

                    if (dataArea != null)
                    {
                        await dataArea.Read();
                        var rowData = dataArea.Data.Take(4).ToArray();
                        // Swaps the two 16-bit halves of the first four bytes before reading them
                        // in machine byte order; on little-endian, 01 00 02 00 becomes 02 00 01
                        // 00, which reads as 65538. The data needs at least four bytes.
                        rowData = new byte[] { rowData[2], rowData[3], rowData[0], rowData[1] };
                        var totalUsageTime = TimeCoy2TimeSeconds(BitConverter.ToInt32(rowData, 0));

                        adlProperties = new ADLProperties();
                        adlProperties.TotalUseTime = totalUsageTime.TotalHours;
                    }
                }
            }

            return adlProperties;
        }

        /// <summary>
        /// Keeps Init calls from overlapping; a call made during a refresh returns at once without
        /// waiting for it.
        /// </summary>
        private bool isRefreshing = false;

        internal override async Task Init()
        {
            if (isRefreshing) return;
            isRefreshing = true;
            try
            {

            if (GnSystem.HasLeft() && ShouldRefreshLeft)
            {
                LogUtils.SdkLog(this, "Refreshing usage Left");
                var instrToUse = GnSystem.HILeft.Info;
                // Exceptions on the P4/P5 path are not caught and leave Init, though the finally
                // block still clears isRefreshing.
                if (instrToUse.IsP4P5())
                {
                    AdlPropertiesLeft = await GetAdlPropertiesForP4P5(GnSystem.HILeft);
                    // The timestamp is updated even when the read returned null.
                    LastUsageRefreshLeftTimestamp = DateTime.Now;
                }
                else
                {
                    // On failure the previous properties and timestamp stay as they were, and the
                    // exception is only logged.
                    try
                    {
                        var algoPackage = instrToUse.GetAlgoPackage();
                        var adlInfo = await GnSystem?.HILeft?.GetADLInfoAsync();

                        AdlPropertiesLeft = ADLHelper.GetADLPropertiesFromRawBytes(adlInfo?.ADLData, algoPackage);
                        LastUsageRefreshLeftTimestamp = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        LogUtils.SdkLog(this, $"{ex}");
                    }
                }

                LogUtils.SdkLog(this, $"Left usage {LastUsageRefreshLeftTimestamp} {AdlPropertiesLeft?.TotalUseTime}");
            }

            if (GnSystem.HasRight() && ShouldRefreshRight)
            {
                LogUtils.SdkLog(this, "Refreshing usage Right");
                var instrToUse = GnSystem.HIRight.Info;
                if (instrToUse.IsP4P5())
                {
                    AdlPropertiesRight = await GetAdlPropertiesForP4P5(GnSystem.HIRight);
                    LastUsageRefreshRightTimestamp = DateTime.Now;
                }
                else
                {
                    try
                    {
                        var algoPackage = instrToUse.GetAlgoPackage();
                        var adlInfo = await GnSystem?.HIRight?.GetADLInfoAsync();

                        AdlPropertiesRight = ADLHelper.GetADLPropertiesFromRawBytes(adlInfo?.ADLData, algoPackage);
                        LastUsageRefreshRightTimestamp = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        LogUtils.SdkLog(this, $"{ex}");
                    }
                }

                LogUtils.SdkLog(this, $"Right usage {LastUsageRefreshRightTimestamp} {AdlPropertiesRight?.TotalUseTime}");
            }

            }
            finally
            {
                isRefreshing = false;
            }
        }

        /// <summary>
        /// The left instrument takes precedence; with neither side present, DateTime.MinValue is
        /// returned.
        /// </summary>
        public override DateTime FittingDate
        {
            get
            {
                if (GnSystem.HasLeft())
                {
                    return GnSystem.HILeft.ExtractFittingDate();
                }
                else if (GnSystem.HasRight())
                {
                    return GnSystem.HIRight.ExtractFittingDate();
                }

                return new DateTime();
            }
        }

        protected override double HearingAidUsageTimeFromSdk
        {
            get
            {
                double hearingAidUsageTime = 0;


                // Single-side fittings use that side's usage; a pair averages both, so 10 and 20
                // give 15, but gives 0 when either side has no data, as does any other
                // configuration.
                switch (System.FittingConfiguration)
                {
                    case HearingSystemFittingConfiguration.SingleLeft:
                        hearingAidUsageTime = HearingAidUsageTimeLeft.Value;
                        break;

                    case HearingSystemFittingConfiguration.SingleRight:
                        hearingAidUsageTime = HearingAidUsageTimeRight.Value;
                        break;

                    case HearingSystemFittingConfiguration.Pair:
                        if (AdlPropertiesLeft != null && AdlPropertiesRight != null)
                        {
                            var t1 = HearingAidUsageTimeLeft.Value;
                            var t2 = HearingAidUsageTimeRight.Value;
                            var t3 = (t1 + t2) / 2;
                            LogUtils.SdkLog(this, $"HearingAidUsageTimeFromSdk {t1} {t2} {t3}");
                            hearingAidUsageTime = t3;
                        }
                        break;
                }

                LogUtils.SdkLog(this, $"HearingAidUsageTimeFromSdk {System.FittingConfiguration} {hearingAidUsageTime}");
                return hearingAidUsageTime;
            }
        }

        protected override SDKUsage HearingAidUsageTimeLeftFromSdk
        {
            get
            {
                if (AdlPropertiesLeft != null)
                {
                    LogUtils.SdkLog(this, $"HearingAidUsageTimeLeftFromSdk {AdlPropertiesLeft.TotalUseTime}");
                    // Converts hours to seconds, so 1.5 hours becomes 5400, stamped with the time
                    // of the last successful load.
                    return new SDKUsage(
                        AdlPropertiesLeft.TotalUseTime * SECONDS_IN_AN_HOUR,
                        LastUsageRefreshLeftTimestamp);
                }

                return new SDKUsage();
            }
        }

        protected override SDKUsage HearingAidUsageTimeRightFromSdk
        {
            get
            {
                if (AdlPropertiesRight != null)
                {
                    LogUtils.SdkLog(this, $"HearingAidUsageTimeRightFromSdk {AdlPropertiesRight.TotalUseTime}");
                    return new SDKUsage(
                        AdlPropertiesRight.TotalUseTime * SECONDS_IN_AN_HOUR,
                        LastUsageRefreshRightTimestamp);
                }

                return new SDKUsage();
            }
        }
    }
}
