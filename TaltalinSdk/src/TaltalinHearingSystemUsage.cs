/*
 * Tracks usage time reported by the hearing system's FitBit data. Init subscribes
 * FitBitDataReceived through the information manager, and DeInit unsubscribes it. Each callback
 * that carries a counter stores the counter times 60 (a counter of 3 is stored as 180) along with
 * the local time it arrived. The left and right usage properties both report that same single
 * value and timestamp.
 */
using Taltalin.Core.FitBit;
using System;
using System.Threading.Tasks;
using Taltalin.Core.Configuration;
using SdkManager;

namespace Taltalin.Sdk
{
    public class TaltalinHearingSystemUsage : HearingSystemUsage
    {
        private TaltalinHearingSystem TaltalinSystem => this.System as TaltalinHearingSystem;

        private double TimeFromSdk;
        private DateTime LastUsageRefreshTimestamp;

        private ITelririaHearingSystemInformationManager InformationManager => this.TaltalinSystem.InformationManager;

        internal TaltalinHearingSystemUsage()
        {
        }

        protected override double HearingAidUsageTimeFromSdk => this.TimeFromSdk;

        protected override SDKUsage HearingAidUsageTimeLeftFromSdk => new SDKUsage(this.TimeFromSdk, this.LastUsageRefreshTimestamp);

        protected override SDKUsage HearingAidUsageTimeRightFromSdk => new SDKUsage(this.TimeFromSdk, this.LastUsageRefreshTimestamp);

        /// <summary>
        /// Returns an already completed task. With no information manager, nothing is registered.
        /// </summary>
        internal override Task Init()
        {
            this.InformationManager?.RegisterForFitBitData(this.FitBitDataReceived);
            return Task.CompletedTask;
        }

        internal void DeInit()
        {
            this.InformationManager?.UnregisterForFitBitData(this.FitBitDataReceived);
        }

        private void FitBitDataReceived(FitBitData data)
        {
            LogUtils.SdkLog(this, $"OperationTimeCounter: {data.OperationTimeCounter}");

            // cannot get data
            if (!data.OperationTimeCounter.HasValue)
            {
                return;
            }

            // store time in minutes
            this.TimeFromSdk = data.OperationTimeCounter.Value * 60;

            this.LastUsageRefreshTimestamp = DateTime.Now;
        }
    }
}
