/*
 * Reports hearing aid usage time from each device's data log. Init reads the left log and then the
 * right one through lazily created DataLoggingAsync handlers. Each handler turns the SDK's
 * callback into an awaitable by posting the read to the Android main looper and blocking a pool
 * thread on a ManualResetEvent until the callback or a failure sets it. The stored logs feed the
 * usage-time, fitting-date and availability properties, which count a side as enabled only when
 * its log exists and reports itself enabled.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using System;
using System.Threading;
using System.Threading.Tasks;
using Com.Norlebex.Mobilesdk.Menaggio;
using SdkManager;


namespace Norlebex.Sdk {
    public class NorlebexHearingSystemUsage : HearingSystemUsage {


        /// <summary>
        /// Null until a read first returns a log; every property below checks this through
        /// IsLeftEnabled or IsRightEnabled.
        /// </summary>
        private IRemoteControlDataLogging DataLoggingLeft;
        private IRemoteControlDataLogging DataLoggingRight;
        /// <summary>
        /// Makes a call to Init that arrives while another is awaiting return at once, without
        /// waiting for the running refresh to finish.
        /// </summary>
        private bool isRefreshing = false;

        private static AbstractNorlebexHearingSystem NorlebexSystem => SDKManager.Instance.PairedDevice as AbstractNorlebexHearingSystem;

        private static IMenaggioApi Api => NorlebexManufacturer.Api;

        private DataLoggingAsync DataLoggingLeftHandler => DataLoggingLeftHandlerLazy.Value;
        private DataLoggingAsync DataLoggingRightHandler => DataLoggingRightHandlerLazy.Value;


        /// <summary>
        /// Lazy runs this once, so if no left aid is paired at first access, null is cached and
        /// this instance never refreshes the left side.
        /// </summary>
        private Lazy<DataLoggingAsync> DataLoggingLeftHandlerLazy = new Lazy<DataLoggingAsync>(() =>
        {

            if (NorlebexSystem?.HasLeft != true) return null;
            return new DataLoggingAsync(Api, HDSide.Left);
        });

        private Lazy<DataLoggingAsync> DataLoggingRightHandlerLazy = new Lazy<DataLoggingAsync>(() =>
        {
            if (NorlebexSystem?.HasRight != true) return null;
            return new DataLoggingAsync(Api, HDSide.Right);
        });

        internal NorlebexHearingSystemUsage()
        {
        }

        internal override async Task Init()
        {
            if (isRefreshing) return;

            isRefreshing = true;

            try
            {

                // Refreshes only when a handler exists and the base class reports that the left
                // side is due.
                if (DataLoggingLeftHandler != null && ShouldRefreshLeft)
                {
                    LogUtils.SdkLog(this, "Refreshing usage Left");
                    // Awaits a background wait for the device callback. The wait is bounded, so a
                    // device that drops or never answers does not keep the right side from refreshing.
                    var usageLeft = await DataLoggingLeftHandler?.GetDataLoggingAsync();
                    DataLoggingLeft = usageLeft;
                    // Also set after a failed or timed-out read, which keeps the previous reading,
                    // so the timestamp passed into SDKUsage can be later than the last good one.
                    LastUsageRefreshLeftTimestamp = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                LogUtils.SdkLog(this, e);
            }

            // Kept in a separate try so that a failure on the left side does not skip the right.
            try
            {
                if (DataLoggingRightHandler != null && ShouldRefreshRight)
                {
                    LogUtils.SdkLog(this, "Refreshing usage Right");
                    var usageRight = await DataLoggingRightHandler?.GetDataLoggingAsync();
                    DataLoggingRight = usageRight;
                    LastUsageRefreshRightTimestamp = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                LogUtils.SdkLog(this, e);
            }


            // Reached even when either read throws, because each block catches its own exceptions.
            isRefreshing = false;


        }

        /// <summary>
        /// A single-side fitting takes that side's value. A bilateral fitting averages both sides
        /// only when both are enabled, for example 3600 and 7200 giving 5400, and otherwise yields
        /// 0, as does any other configuration.
        /// </summary>
        protected override double HearingAidUsageTimeFromSdk
        {
            get
            {
                double usageTime = 0;
                switch (System.FittingConfiguration)
                {
                    case HearingSystemFittingConfiguration.Left: 
                        usageTime = HearingAidUsageTimeLeft.Value;
                        break;
                    case HearingSystemFittingConfiguration.Right:
                        usageTime = HearingAidUsageTimeRight.Value;
                        break;
                    case HearingSystemFittingConfiguration.Bilateral:
                        if (IsLeftEnabled && IsRightEnabled)
                        {
                            var left = HearingAidUsageTimeLeft.Value;
                            var right = HearingAidUsageTimeRight.Value;
                            var avg = (left + right) / 2.0;
                            LogUtils.SdkLog(this, $"HearingAidUsageTimeFromSdk {left} {right} {avg}");
                            usageTime = avg;
                        }
                        break;
                }

                LogUtils.SdkLog(this, $"HearingAidUsageTimeFromSdk {System.FittingConfiguration} {usageTime}");
                return usageTime;
            }
        }

        protected override SDKUsage HearingAidUsageTimeLeftFromSdk
        {
            get
            {

                // IsLeftEnabled is false for a null log, which guards the dereference that
                // follows.
                if (IsLeftEnabled)
                {
                    LogUtils.SdkLog(this, $"HearingAidUsageTimeLeftFromSdk {DataLoggingLeft.SecondsOfOperationSinceLastLoggingReset}");
                    return new SDKUsage(DataLoggingLeft.SecondsOfOperationSinceLastLoggingReset, LastUsageRefreshLeftTimestamp);
                }

                // Returns default(SDKUsage) when the side has no enabled log.
                return default;
            }
            
        }

        protected override SDKUsage HearingAidUsageTimeRightFromSdk

        {
            get
            {
                if (IsRightEnabled)
                {
                    LogUtils.SdkLog(this, $"HearingAidUsageTimeRightFromSdk {DataLoggingRight.SecondsOfOperationSinceLastLoggingReset}");
                    return new SDKUsage(DataLoggingRight.SecondsOfOperationSinceLastLoggingReset, LastUsageRefreshRightTimestamp);
                }

                return default;
            }
            
        }

        public override DateTime FittingDate
        {
            get
            {
                // Uses the left log's reset time when the left side is enabled, and the right one
                // only otherwise.
                if (IsLeftEnabled) return DataLoggingLeft.LastLoggingResetTime.ToDateTime();
                if (IsRightEnabled) return DataLoggingRight.LastLoggingResetTime.ToDateTime();
                return default;
            }
        }


        private bool IsLeftEnabled => DataLoggingLeft?.IsEnabled ?? false;
        private bool IsRightEnabled => DataLoggingRight?.IsEnabled ?? false;

        /// <summary>
        /// Reports NotAvailable when neither side is enabled, and EnabledWithUsageTime when every
        /// side of the fitting is enabled. A partially enabled fitting, such as a bilateral one
        /// with only the right side enabled, reports Available.
        /// </summary>
        public override FeatureAvailability Availability
        {
            get
            {
                if (! IsLeftEnabled && ! IsRightEnabled) return FeatureAvailability.NotAvailable;

                switch (System.FittingConfiguration)
                {
                    case HearingSystemFittingConfiguration.Left:
                        return IsLeftEnabled ? FeatureAvailability.EnabledWithUsageTime : FeatureAvailability.Available;

                    case HearingSystemFittingConfiguration.Right:
                        return IsRightEnabled ? FeatureAvailability.EnabledWithUsageTime : FeatureAvailability.Available;

                    case HearingSystemFittingConfiguration.Bilateral:
                        return IsLeftEnabled && IsRightEnabled ? FeatureAvailability.EnabledWithUsageTime : FeatureAvailability.Available;

                    default: return FeatureAvailability.NotAvailable;
                }
            }
        }

        /// <summary>
        /// Deriving from Java.Lang.Object lets this instance be passed to the Java SDK as its
        /// callback.
        /// </summary>
        private class DataLoggingAsync : Java.Lang.Object, IRemoteControlDataLoggingCallback
        {
            private readonly IMenaggioApi Api;
            private readonly HDSide Side;
            /// <summary>
            /// Kept across calls, so a read that fails or times out returns whatever the previous
            /// callback stored.
            /// </summary>
            private IRemoteControlDataLogging DataLoggingInstance;
            /// <summary>
            /// Replaced on each call; the callback sets whichever event is current.
            /// </summary>
            private ManualResetEvent Mre;

            public DataLoggingAsync(IMenaggioApi api, HDSide side)
            {
                Api = api;
                Side = side;
            }

            /// <summary>
            /// The side argument is not checked; each handler already reads a single fixed side.
            /// </summary>
            public void OnDataLoggingRead(HDSide side, IRemoteControlDataLogging dataLogging)
            {
                DataLoggingInstance = dataLogging;

                LogUtils.SdkLog(this, "Getting DataLogging: Task Restored");
                Mre?.Set();
            }

            public async Task<IRemoteControlDataLogging> GetDataLoggingAsync()
            {
                var dataLogging = await Task.Run(() =>
                {
                    // Created before the read is posted, so that a callback arriving early still
                    // finds an event to set.
                    Mre = new ManualResetEvent(false);

                    LogUtils.SdkLog(this, "Getting DataLogging: Task Start");


                    using (var handler = new Handler(Looper.MainLooper))
                    {
                        try
                        {
                            // The read request runs on the Android main thread, while this pool
                            // thread goes on to wait.
                            handler.Post(() =>
                                {

                                    try
                                    {
                                        NorlebexSystem.RemoteControl.ReadDataLogging(Side, this);
                                    }
                                    catch (Exception ex)
                                    {
                                        LogUtils.SdkLog(this, ex);
                                        // Releases the wait at once instead of letting it run to
                                        // its timeout.
                                        Mre?.Set();
                                    }
                                }
                                );

                        }
                        catch (Exception e)
                        {
                            LogUtils.SdkLog(this, e);
                            Mre?.Set();


                        }

                    }

                    LogUtils.SdkLog(this, "Getting DataLogging: Task Wait");
                    // Bounded, as the SDK calls back only on success: on a timeout the previous
                    // value is returned, as after a failure.
                    Mre?.WaitOne(TimeSpan.FromSeconds(10));
                    return DataLoggingInstance;
                });

                return dataLogging;


            }
        }


    }

    internal static class JavaDateExtensions
    {
        /// <summary>
        /// Java's Date.Time counts milliseconds from the Unix epoch, so 86,400,000 gives 2 January
        /// 1970. The resulting DateTime has an unspecified kind.
        /// </summary>
        public static DateTime ToDateTime(this Java.Util.Date javaDate) => new DateTime(1970, 1, 1).AddMilliseconds(javaDate.Time);

    }
}
