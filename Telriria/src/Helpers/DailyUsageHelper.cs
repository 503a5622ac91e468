/*
 * Keeps a live daily usage figure for the paired device and records hourly usage estimates for
 * each side. The single instance starts a repeating timer the first time it is accessed. On each
 * tick, if usage is enabled and the device is connected, the daily total is recomputed on a
 * background task and published through DailyUsageUpdate on the UI thread. Computing the total
 * first samples the per-side usage counters. Each sample whose timestamp differs from the stored
 * one is turned, together with the previously stored sample, into estimated hourly slots. Finished
 * slots are logged and the unfinished slot is kept in storage, where the daily total also reads
 * it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Telriria.LogTracker.Entities.Dwh;
using Telriria.LogTracker.Entities.Stats;
using SdkManager;
using UsageStatistics;
using UsageStatistics.Models;
using Telriria.Providers;
using Telriria.Models;
using Telriria.LogTracker.Entities.Cloud;

namespace Telriria.Helpers
{
    public class DailyUsageHelper
    {
        /// <summary>
        /// Fires every 180 * 1000 ms (three minutes) and repeats because AutoReset is true; it
        /// exists only once Instance has been read.
        /// </summary>
        private Timer DailyUsageHelperTimer;
        public event Action<double> DailyUsageUpdate;

        /// <summary>
        /// Both singletons are created on first access, so the timer does not run until some code
        /// reads Instance.
        /// </summary>
        private static readonly Lazy<DailyUsageHelper> lazy = new Lazy<DailyUsageHelper>(() => new DailyUsageHelper());
        private static readonly Lazy<EstimatedUsageCalculator> LazyCalculatorInstance =
            new Lazy<EstimatedUsageCalculator>(() => new EstimatedUsageCalculator());
        /// <summary>
        /// Serialises SampleForHourlyUsage separately from the lock on this used by the daily
        /// total, so the same device sample is not processed twice at once.
        /// </summary>
        private object HourlyUsageMutex = new object();
        public static DailyUsageHelper Instance { get { return lazy.Value; } }
        private static EstimatedUsageCalculator Calculator { get { return LazyCalculatorInstance.Value; } }
        /// <summary>
        /// Holds the result of the most recent successful DailyUsageInSeconds call; it stays at its
        /// old value when that method throws.
        /// </summary>
        public static double LastUsage = 0;

        private DailyUsageHelper()
        {
            DailyUsageHelperTimer = new Timer();
            DailyUsageHelperTimer.Interval = 180 * 1000;
            DailyUsageHelperTimer.Enabled = true;
            DailyUsageHelperTimer.AutoReset = true;
            DailyUsageHelperTimer.Elapsed += DailyUsageHelper_Elapsed;
        }

        private void DailyUsageHelper_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.Log("DailyUsageHelper_Elapsed");
            EnqueueCurrentUsage();
        }

        /// <summary>
        /// Runs on the timer's thread; disconnected, unpaired or usage-disabled devices are skipped
        /// silently without raising DailyUsageUpdate.
        /// </summary>
        private void EnqueueCurrentUsage()
        {
            this.Log("EnqueueCurrentUsage");
            if (SDKManager.Instance.PairedDevice?.Usage?.IsEnabled == true && SDKManager.Instance.PairedDevice.ConnectionState == ConnectionState.Connected)
            {
                EnqueueDailyUsage();
            }
        }

		/// <summary>
		/// The returned task is not awaited by the caller. The lock covers only starting the task,
		/// and the work inside takes the lock again on its own thread.
		/// </summary>
		private Task EnqueueDailyUsage()
		{
            this.Log("EnqueueDailyUsage");
            lock (this)
			{
				return Task.Run(() =>
				{
					try
					{
						var usage = DailyUsageInSeconds();
						// this is called from the backend, need to issue the notification on the UI thread
						SdkManager.UiThreadRunner.Run(() => DailyUsageUpdate?.Invoke(usage));
					}
					catch (Exception e)
					{
                        // Exceptions from DailyUsageInSeconds, including the no-device and
                        // usage-not-supported cases, end here, so subscribers receive no update
                        // for that tick.
                        this.Log($"EnqueueDailyUsage Exception {e}");
                    }
				});
			}
		}

        /// <summary>
        /// Throws when no device is paired and returns 0 when the device has no usage data or is
        /// not connected. Otherwise it sums today's stored items plus the pending partial slot of
        /// each side.
        /// </summary>
        public double DailyUsageInSeconds()
        {
			lock (this)
			{
				var usage = 0.0;
				if (SdkManager.SDKManager.Instance.PairedDevice == null)
				{
					throw new NoPairedDeviceException("No Paired Device available. Cannot provide usage");
				}

                if (SdkManager.SDKManager.Instance.PairedDevice.Usage == null || SdkManager.SDKManager.Instance.PairedDevice.ConnectionState != ConnectionState.Connected)
				{
					this.Log($"paired device {SDKManager.Instance.PairedDevice.Info?.ModelNumber}");
                    return usage;
				}

                // Checked only after the null and connection tests, so a disconnected device with
                // usage disabled returns 0 instead of throwing.
                if (!SDKManager.Instance.PairedDevice.Usage.IsEnabled)
					throw new UsageNotSupportedException("Usage is not available for this Hearing System");

				Telriria.LogTracker.Entities.Dwh.ControlCenterEvent.LogUsage(SdkManager.SDKManager.Instance.PairedDevice.Usage.HearingAidUsageTime);

                // Sampling before reading storage lets the partial slots read below include the
                // newest hourly estimate.
                SampleForHourlyUsage();

				var items = Telriria.LogTracker.Entities.Stats.UsageItem.GetTodayUsageItems();
				var partialLeft = MyStorageManager.RetrievePartialUsageForSlot(Telriria.LogTracker.Entities.Stats.SideType.left);
				var partialRight = MyStorageManager.RetrievePartialUsageForSlot(Telriria.LogTracker.Entities.Stats.SideType.right);
				// Each stored partial slot is added as one extra item for its side, using the Day
				// and Usage it carries.
				if (partialLeft != null)
				{
					items?.Add(new UsageItem()
					{
						HaSide = Telriria.LogTracker.Entities.Stats.SideType.left,
						Day = partialLeft.Day,
						Usage = partialLeft.Usage
					});
				}

				if (partialRight != null)
				{
					items?.Add(new UsageItem()
					{
						HaSide = Telriria.LogTracker.Entities.Stats.SideType.right,
						Day = partialRight.Day,
						Usage = partialRight.Usage
					});
				}

                // For two ears the left and right items both count, so the sum is halved: left
                // items totalling 3600 and right items totalling 3000 give (3600 + 3000) / 2 =
                // 3300.
                switch (SdkManager.SDKManager.Instance.PairedDevice.FittingConfiguration)
				{
					case SdkManager.HearingSystemFittingConfiguration.Unknown:
					case SdkManager.HearingSystemFittingConfiguration.Binaural:
						usage = (double)(items?.Sum(x => x.Usage) ?? 0) / 2.0;
						break;
					case SdkManager.HearingSystemFittingConfiguration.Mono:
					case SdkManager.HearingSystemFittingConfiguration.SingleLeft:
					case SdkManager.HearingSystemFittingConfiguration.SingleRight:
						// A single ear's items use the plain sum. Any other value leaves usage at
						// 0.
						usage = (double)(items?.Sum(x => x.Usage) ?? 0);
						break;
				}

				this.Log($"calculated usage {usage}");
				// Stored only after the switch, so any configuration value that no case handles
				// publishes and stores 0.
				LastUsage = usage;
                return usage;
			}
        }

		/// <summary>
		/// Handles each fitted side on its own and logs a sample only when its timestamp differs
		/// from the stored one. When no sample is stored yet, the comparison is against null, so
		/// the sample is processed. Any exception, including from the hourly calculation, is logged
		/// and swallowed.
		/// </summary>
		public void SampleForHourlyUsage()
        {
            // we don't want to process the same event more than one at a time
            lock (HourlyUsageMutex)
            {
                try
                {
					var device = SDKManager.Instance.PairedDevice;
					// Confirm we support usage
					if (device?.Usage?.IsEnabled == false)
						return;

                    // Both sides are checked independently, so a binaural device can update one
                    // side and skip the other in the same call.
                    if (device.HasLeft)
                    {
                        var usageTimeLeft = device.Usage.HearingAidUsageTimeLeft;
                        string distributionIdLeft = App.UsageDistributionMatrixProvider?.DistributionMatrixModel?.LeftHADistribution?.DistributionId;

                        // Confirm this is not a default (logger time) but an actual updated time
                        if (!usageTimeLeft.IsDefault)
                        {
                            // Since some customers have no grid data the timestamp can be identical for consequent partial updates on the first call
                            // in this case the delegate of the changes is invoked always
                            // We only process the update if the timestamp on the model is more recent than the saved one
                            if (MyStorageManager.RetrieveSavedHourlyUsageItem(Telriria.LogTracker.Entities.Stats.SideType.left)?.timestamp != usageTimeLeft.Timestamp)
							{
								// The cloud log gets the raw counter value and distribution id
								// before the hourly estimation, whether or not that estimation
								// later succeeds.
								Telriria.LogTracker.Entities.Cloud.ControlCenterEvent.LogUsage(usageTimeLeft.Value, distributionIdLeft, usageTimeLeft.Timestamp, Telriria.LogTracker.Entities.Cloud.SideType.left);
								EnqueueHourlyUsage(Telriria.LogTracker.Entities.Stats.SideType.left, usageTimeLeft);
							}
						}
					}

                    if (device.HasRight)
                    {
                        var usageTimeRight = device.Usage.HearingAidUsageTimeRight;
                        string distributionIdRight = App.UsageDistributionMatrixProvider?.DistributionMatrixModel?.RightHADistribution?.DistributionId;

                        // Confirm this is not a default (logger time) but an actual updated time
                        if (!usageTimeRight.IsDefault)
                        {
                            // Since some customers have no grid data the timestamp can be identical for consequent partial updates on the first call
                            // in this case the delegate of the changes is invoked always
                            // We only process the update if the timestamp on the model is more recent than the saved one
                            if (MyStorageManager.RetrieveSavedHourlyUsageItem(Telriria.LogTracker.Entities.Stats.SideType.right)?.timestamp != usageTimeRight.Timestamp)
							{
								Telriria.LogTracker.Entities.Cloud.ControlCenterEvent.LogUsage(usageTimeRight.Value, distributionIdRight, usageTimeRight.Timestamp, Telriria.LogTracker.Entities.Cloud.SideType.right);
								EnqueueHourlyUsage(Telriria.LogTracker.Entities.Stats.SideType.right, usageTimeRight);
							}
						}
					}
                }
                catch (Exception e)
                {
                    this.Log($"[HourlyUsage] SampleForHourlyUsage Exception {e}");
                }
            }
        }

		/// <summary>
		/// Turns the previous stored sample (t0) and the new one (t1) into hourly slots. t1 is
		/// stored only when t0 is missing or the calculation succeeds. On a configuration failure
		/// or an unusable data point t1 is not stored, so the next sample is measured from the
		/// older t0.
		/// </summary>
		private void EnqueueHourlyUsage(Telriria.LogTracker.Entities.Stats.SideType side, HearingSystemUsage.SDKUsage usageTime)
		{
			this.Log($"[HourlyUsage] Enqueue {side}");
			var t1 = new DailyUsageItem
			{
				timestamp = usageTime.Timestamp,
				usageValue = usageTime.Value
			};

			var t0 = MyStorageManager.RetrieveSavedHourlyUsageItem(side);

			this.Log($"[HourlyUsage] {side} T0: {t0?.timestamp} | {t0?.usageValue} - T1: {t1.timestamp} | {t1.usageValue}");
			// The first sample for a side only sets the baseline; no usage is counted until a
			// second sample arrives.
			if (t0 == null)
			{
				// not processing the first update to avoid counting usage since last update
				this.Log($"[HourlyUsage] Missing {side} T0, skip");
				MyStorageManager.UpdateSavedHourlyUsageItem(side, t1);
				return;
			}

			Telriria.Models.DistributionModel distribution;
			decimal dut;
			decimal mtd;
			try
			{
				// The distribution id and both configuration thresholds must be present and parse
				// as decimals. Otherwise ParametersParseException is thrown and caught below, and
				// the sample is dropped.
				var distributionMatrixModel = App.UsageDistributionMatrixProvider.DistributionMatrixModel;
				distribution = side == Telriria.LogTracker.Entities.Stats.SideType.left ?
					distributionMatrixModel.LeftHADistribution : distributionMatrixModel.RightHADistribution;

				bool dtuParseResult = decimal.TryParse(AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.DifferentialUsageThreshold), out dut);
				bool mtdParseResult = decimal.TryParse(AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.MinimumTimestampDistance), out mtd);

				if (!dtuParseResult || !mtdParseResult || distributionMatrixModel == null || distribution == null)
				{
					this.Log($"[HourlyUsage] distributions: {distributionMatrixModel}");
					this.Log($"[HourlyUsage] distribution: {distribution}");
					this.Log($"[HourlyUsage] dtuParseResult: {dtuParseResult} - config: {AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.DifferentialUsageThreshold)} - dut: {dut}");
					this.Log($"[HourlyUsage] mtdParseResult: {mtdParseResult} - config: {AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.MinimumTimestampDistance)} - dut: {mtd}");

					throw new ParametersParseException();
				}
				else
					this.Log($"[HourlyUsage] distributionId: {distribution.DistributionId} - dut: {dut} - mtd: {mtd}");
			}
			catch (ParametersParseException e)
			{
				this.Log($"[HourlyUsage] ParametersParseException {e}");
				return;
			}
			catch (Exception e)
			{
				this.Log($"[HourlyUsage] parsing Exception {e}");
				return;
			}

			try
			{
				var partialSlot = MyStorageManager.RetrievePartialUsageForSlot(side);
				this.Log($"[HourlyUsage] {side} Old PartialSlot - Day: { partialSlot?.Day} - Hour: { partialSlot?.Hour} - Usage: { partialSlot?.Usage} - UsageOverflow: { partialSlot?.UsageOverflow}");

				// Receives the existing partial slot so that usage from earlier samples in the
				// same hour is carried forward into the new result.
				var estimatedUsages = Calculator.Calculate(t0, t1, distribution, dut, mtd, partialSlot);

				// save t1 and result
				MyStorageManager.UpdateSavedHourlyUsageItem(side, t1);

				// Full slots are logged with the side's distribution id and the device's
				// manufacturer name; an empty or null array logs nothing.
				if (estimatedUsages.FullSlots is var fullSlots && fullSlots?.Any() == true)
				{
					this.Log($"[HourlyUsage] {side} Result FullSlots - Count: {fullSlots?.Length}");
					this.Log($"[Medical - FRS058] {side} Result Last Slot – Hour: {fullSlots?.LastOrDefault()?.Hour} - Usage: {fullSlots?.LastOrDefault()?.Usage}");
					var manufacturer = SDKManager.Instance?.PairedDevice?.Info?.GetDisplayManufacturerName();
					Usage.LogUsage(fullSlots, side, distribution.DistributionId, manufacturer);
				}

				this.Log($"[HourlyUsage] {side} Result PartialSlot - Day: {estimatedUsages.PartialSlot?.Day} - Hour: {estimatedUsages.PartialSlot?.Hour} - Usage: {estimatedUsages.PartialSlot?.Usage} - UsageOverflow: {estimatedUsages.PartialSlot?.UsageOverflow}");
				// Overwrites the stored partial slot, including with null when the result carries
				// none; DailyUsageInSeconds reads this value.
				MyStorageManager.UpdatePartialUsageForSlot(side, estimatedUsages.PartialSlot);
			}
			catch (UnusableDataPointException e)
			{
				// Other exception types leave this method and are caught in SampleForHourlyUsage.
				this.Log($"[HourlyUsage] {side} T1 is an unusable datapoint - message: {e.Message}");
			}
		}

		/// <summary>
		/// Clearing both stored samples and partial slots means the next sample per side is treated
		/// as a first baseline again. Subscribers are told 0 on the calling thread, not through the
		/// UI-thread runner.
		/// </summary>
		public void Forget()
		{
			MyStorageManager.ResetSavedHourlyUsageItems();
			MyStorageManager.ResetPartialUsageForSlot();
			DailyUsageUpdate?.Invoke(0);
		}
    }
}
