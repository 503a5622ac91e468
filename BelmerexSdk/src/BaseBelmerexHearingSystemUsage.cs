/*
 * Base usage-time logic for Belmerex systems. It combines the per-side usage values into one
 * figure according to the fitting configuration, and returns 0 when usage is disabled or the
 * system is not connected. Init does no work and completes at once.
 */
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using System.Threading.Tasks;
using ConnectionState = SdkManager.ConnectionState;

namespace Belmerex.Sdk
{
    public abstract class BaseBelmerexHearingSystemUsage : HearingSystemUsage
    {
        /// <summary>
        /// Null when System is not a BelmerexHearingSystem.
        /// </summary>
        protected BelmerexHearingSystem BelmerexSystem => System as BelmerexHearingSystem;

        internal BaseBelmerexHearingSystemUsage()
        {
        }

        protected override double HearingAidUsageTimeFromSdk
        {
            get
            {
                var sdkUsageLeft = 0D;

                if (!IsEnabled || System.ConnectionState != ConnectionState.Connected)
                    return sdkUsageLeft;

                switch (System.FittingConfiguration)
                {
                    // Single-sided fittings pass through that side's value unchanged.
                    case HearingSystemFittingConfiguration.LeftOnly:

                        //LeftOnly fitting configuration
                        sdkUsageLeft = HearingAidUsageTimeLeft.Value;
                        break;
                    case HearingSystemFittingConfiguration.RightOnly:
                        //RightOnly fitting configuration
                        sdkUsageLeft = HearingAidUsageTimeRight.Value;
                        break;
                    case HearingSystemFittingConfiguration.Bilateral:
                        {
                            var left = HearingAidUsageTimeLeft.Value;
                            var right = HearingAidUsageTimeRight.Value;
                            // Averages only when both sides report a positive time; for example,
                            // 10 and 14 give 12. If either side is 0 or less, the result stays 0.
                            if (left > 0 && right > 0)
                            {
                                var avg = (left + right) / 2.0;

                                SdkManager.LogUtils.SdkLog(this, $"HearingAidUsageTimeFromSdk {left} {right} {avg}");
                                sdkUsageLeft = avg;
                            }

                            break;
                        }
                }
                SdkManager.LogUtils.SdkLog(this, $"HearingAidUsageTimeFromSdk {System.FittingConfiguration} {sdkUsageLeft}");
                return sdkUsageLeft;
            }
        }

        internal override Task Init()
        {
            return Task.CompletedTask;
        }
    }




}
