/*
 * Reads Belmerex usage time per side from the manufacturer API. It decides whether usage tracking
 * is available from each side's uptime-support flag. Both per-side getters return default when
 * usage is disabled, when the system is disconnected or when the API throws.
 */
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using System;
using ConnectionState = SdkManager.ConnectionState;

namespace Belmerex.Sdk
{
    public class BelmerexHearingSystemUsage : BaseBelmerexHearingSystemUsage
    {
        public override FeatureAvailability Availability
        {
            get
            {
                // A missing side yields null through the ?. chain, and null is treated like
                // Unknown below.
                var left = BelmerexSystem.System.Left?.UptimeSinceLastFittingSupport.ToEnum();
                var right = BelmerexSystem.System.Right?.UptimeSinceLastFittingSupport.ToEnum();

                // Checks run in order: any Supported side wins, then any NotSupported side, then
                // both sides missing or Unknown give NotDetected. For example, left Unknown with
                // right Supported is Available. Every remaining combination maps to NotInScope.
                if (left == FeatureSupportEnum.Supported || right == FeatureSupportEnum.Supported)
                {
                    return FeatureAvailability.Available;
                }

                if (left == FeatureSupportEnum.NotSupported || right == FeatureSupportEnum.NotSupported)
                {
                    return FeatureAvailability.NotAvailable;
                }

                if ((!left.HasValue || left == FeatureSupportEnum.Unknown) && (!right.HasValue || right == FeatureSupportEnum.Unknown))
                {
                    return FeatureAvailability.NotDetected;
                }


                return FeatureAvailability.NotInScope;
            }
        }

        protected override HearingSystemUsage.SDKUsage HearingAidUsageTimeLeftFromSdk
        {
            get
            {
                if (!IsEnabled || System.ConnectionState != ConnectionState.Connected)
                    return default;
                try
                {
                    // A null reply from the API becomes 0 hours, and the value is stamped with the
                    // current local time. Exceptions are logged and turned into the default
                    // SDKUsage instead of propagating.
                    var hoursUsed = BelmerexManufacturer.Api.GetUptimeSinceLastFittingForSide(HearingAidSide.Left)?.DoubleValue() ?? 0;
                    SdkManager.LogUtils.SdkLog(this, string.Format("HearingAidUsageTimeLeftFromSdk {0}", hoursUsed));
                    return new HearingSystemUsage.SDKUsage(hoursUsed, DateTime.Now);
                }
                catch (Exception e)
                {
                    SdkManager.LogUtils.SdkLog(this, string.Format("Error while getting usage time:\n {0}", e));
                    return default;
                }
            }
        }

        protected override HearingSystemUsage.SDKUsage HearingAidUsageTimeRightFromSdk
        {
            get
            {
                if (!IsEnabled || System.ConnectionState != ConnectionState.Connected)
                    return default;
                try
                {
                    // Same as the left getter, but for HearingAidSide.Right.
                    var hoursUsed = BelmerexManufacturer.Api.GetUptimeSinceLastFittingForSide(HearingAidSide.Right)?.DoubleValue() ?? 0;
                    SdkManager.LogUtils.SdkLog(this, string.Format("HearingAidUsageTimeRightFromSdk {0}", hoursUsed));
                    return new HearingSystemUsage.SDKUsage(hoursUsed, DateTime.Now);
                }
                catch (Exception e)
                {
                    SdkManager.LogUtils.SdkLog(this, string.Format("Error while getting usage time:\n {0}", e));
                    return default;
                }
            }
        }
    }
}
