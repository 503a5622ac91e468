/*
 * Reads one batch of fb4h packages from the master hearing instrument and folds it into per-day
 * records stored through IFb4HDataManager, keyed by the date in MMddyyyy form. StartFb4HOperations
 * checks that the batch holds exactly 15 packages and passes the raw packages to an optional UI
 * callback. It then calls UpdateFb4HDetailsForTheDay, which loads or creates today's
 * calculation-details and summary records and splits any operation-timer gap with the previous
 * day. It caps usage time at the minutes elapsed since midnight, runs the Fill steps in a fixed
 * order and saves both records. Running lists and maxima for the day are kept in shared
 * preferences under the key constants and are cleared when today has no calculation record yet.
 * FillMedianAndAverageDbData must run first because the later steps read the lists it writes, and
 * FillListeningEffortCalculationData must run before the maximum and distribution steps because it
 * updates the WindlessMinutes value they branch on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataFetchingService;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Utilities;
using System.Globalization;

namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    /// <summary>
    /// This class process the fb4h data returned by hearing instrument
    /// </summary>
    public class Fb4HManager : IFb4HManager
    {
        #region Constants

        /// <summary>
        /// Prefix written in front of every log message this class emits, so its entries can be
        /// picked out of the shared log.
        /// </summary>
        private const string LogTag = "Fb4HManager";

        /// <summary>
        /// The date format
        /// </summary>
        public const string DateFormat = "MMddyyyy";

        /// <summary>
        /// The total minutes in a day
        /// </summary>
        private const int TotalMinsInADay = 1440;

        /// <summary>
        /// The number of packages expected in one fb4h read
        /// </summary>
        private const int Fb4HPackageCount = 15;

        /// <summary>
        /// The mean index key
        /// </summary>
        private const string MeanIndexKey = "MeanIndex";

        /// <summary>
        /// The windless mean values key
        /// </summary>
        private const string WindlessMeanValuesKey = "WindlessMeanValues";

        /// <summary>
        /// The windnoise mean values key
        /// </summary>
        private const string WindnoiseMeanValuesKey = "WindnoiseMeanValues";

        /// <summary>
        /// The windless own voice values key
        /// </summary>
        private const string WindlessOvdValuesKey = "WindlessOvdValues";

        /// <summary>
        /// The windnoise own voice values key
        /// </summary>
        private const string WindnoiseOvdValuesKey = "WindnoiseOvdValues";

        /// <summary>
        /// The all package windless mean values key
        /// </summary>
        private const string AllPackageWindlessMeanValuesKey = "AllPackageWindlessMeanValues";

        /// <summary>
        /// The all package windnoise mean values key
        /// </summary>
        private const string AllPackageWindnoiseMeanValuesKey = "AllPackageWindnoiseMeanValues";

        /// <summary>
        /// The windless noise levels key
        /// </summary>
        private const string AllWindlessNoiseLevelsKey = "AllWindlessNoiseLevels";

        /// <summary>
        /// The windnoise noise levels key
        /// </summary>
        private const string AllWindnoiseNoiseLevelsKey = "AllWindnoiseNoiseLevels";

        /// <summary>
        /// The windless maximum
        /// </summary>
        private const string WindlessMax = "WindlessMax";

        /// <summary>
        /// The windnoise maximum
        /// </summary>
        private const string WindnoiseMax = "WindnoiseMax";

        #endregion

        #region Private Fields

        /// <summary>
        /// The data fetching service
        /// </summary>
        private readonly IDataFetchingService _dataFetchingService;

        /// <summary>
        /// The fb4h calculator
        /// </summary>
        private readonly Fb4HCalculator _fb4HCalculator;

        /// <summary>
        /// The fb4h data manager
        /// </summary>
        private readonly IFb4HDataManager _fb4HDataManager;

        /// <summary>
        /// The fb4h new data callback
        /// </summary>
        private IFb4HNewDataCallback _fb4HNewDataCallback;

        /// <summary>
        /// Not set in the constructor: GetEarSide resolves it again from the container on each
        /// call, then compares its left and right RF addresses with the instrument id.
        /// </summary>
        private IFoundationConfigurationManager _configurationManager;

        /// <summary>
        /// The paired hearing instruments
        /// </summary>
        private readonly PairedHis _pairedHis;

        /// <summary>
        /// The iHA Shared Preference
        /// </summary>
        private readonly ISharedPreference _sharedPreference;

        /// <summary>
        /// Source of the config file whose OwnVoiceDetectionTraining flag decides whether the
        /// communication bar is computed during a day update.
        /// </summary>
        private readonly IConfigFileManager _configFileManager;

        /// <summary>
        /// Setting flag to the true value tells app needs to notify for listening effort
        /// setting flag to false tells need not notify ui.  
        /// </summary>
        private bool _notifyUiAboutListeningEffort;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Fb4HManager"/> class.
        /// </summary>
        /// <param name="dataFetchingService">The data fetching service.</param>
        /// <param name="pairedHis">The paired hearing instruments.</param>
        /// <param name="fb4HCalculator">The fb4h calculator.</param>
        /// <param name="fb4HDataManager">The fb4h data manager.</param>
        /// <param name="sharedPreference">The shared preference.</param>
        /// <param name="configFileManager">The iHA Config manager.</param>
        public Fb4HManager(IDataFetchingService dataFetchingService, PairedHis pairedHis,
            Fb4HCalculator fb4HCalculator, IFb4HDataManager fb4HDataManager, ISharedPreference sharedPreference,
            IConfigFileManager configFileManager)
        {
            // The constructor only stores its dependencies, apart from the optional callback, so
            // no hearing-instrument or database work happens until StartFb4HOperations is called.
            _dataFetchingService = dataFetchingService;
            _pairedHis = pairedHis;
            _fb4HCalculator = fb4HCalculator;
            _fb4HDataManager = fb4HDataManager;
            _sharedPreference = sharedPreference;
            _configFileManager = configFileManager;
            // Must run after the fields above are assigned. If no callback is registered,
            // _fb4HNewDataCallback stays null and StartFb4HOperations logs instead of notifying
            // the UI.
            ResolveContainerObjects();
        }

        /// <summary>
        /// Resolves the container objects.
        /// </summary>
        private void ResolveContainerObjects()
        {
            // The callback is resolved from a short-lived child scope of the global container and
            // is kept in the field after that scope is disposed at the end of the using block.
            using (var childContainer = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                // The registration check makes the callback optional, because Autofac's Resolve
                // throws for a service that was never registered.
                if (childContainer.IsRegistered<IFb4HNewDataCallback>())
                {
                    _fb4HNewDataCallback = childContainer.Resolve<IFb4HNewDataCallback>();
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts the fb4h operations.
        /// </summary>
        public async Task StartFb4HOperations()
        {
            // Every failure from the read, the callbacks or the ear-side lookup is logged here and
            // not rethrown, so the returned task completes normally and the caller cannot tell
            // success from failure.
            try
            {
                // The date key is taken once, before the awaited read, so a read that crosses
                // midnight is still filed under the day it started. ToString uses the current
                // culture's calendar, which is why the previous-day lookups treat Arabic and Thai
                // cultures differently.
                string currentDate = DateTime.Now.ToString(DateFormat);

                Log.Message(
                    string.Format(
                        "{0} StartFb4hOperations", LogTag));

                // Get the fitbit data
                var hiToReadDataFrom = _pairedHis.GetMasterHi();

                // Only the master instrument is read, so the counters stored for the day come from
                // that single side.
                List<Fb4HPackage> dataList = await _dataFetchingService.ReadFb4HData(hiToReadDataFrom);

                // Exactly 15 packages are needed. A null result or any other count is logged as
                // invalid, and neither the UI nor the database is touched.
                if (dataList != null && Fb4HPackageCount == dataList.Count)
                {
                    // The last package's OperationTimeCounter stands for the instrument's timer at
                    // the end of the batch. It becomes LastKnownOpTimer, and also
                    // FirstKnownOpTimer on the first read of a new day.
                    int operationTimer = dataList.Last().OperationTimeCounter;
                    Log.Message(
                        string.Format(
                            "{0} operationTimer : {1}",
                            LogTag,
                            operationTimer));
                    // The instrument id is turned into a string and matched against the configured
                    // left and right RF addresses. The resulting side is passed only to the
                    // raw-data callback.
                    EnumEarSide earSide = GetEarSide(hiToReadDataFrom.Id.ToString());

                    // Display data in chart view
                    if (_fb4HNewDataCallback != null)
                    {
                        // The raw packages go to the UI before any database work, so the chart
                        // updates even if the calculation below fails.
                        _fb4HNewDataCallback.Fb4HDataUpdated(dataList, earSide);
                    }
                    else
                    {
                        Log.Message(
                            string.Format(
                                "{0} Fitbitcallback is null . So F4HData is not updated to UI Layer",
                                    LogTag));
                    }

                    // Do the calculation and push the data to fb4hsummary table.
                    _notifyUiAboutListeningEffort = false;
                    // Runs every day-record update synchronously. The flag cleared just before
                    // this call is set only inside FillListeningEffortCalculationData, so the
                    // second callback carries true only on the run that first makes listening
                    // effort available for the day.
                    EnumFb4HCalculationStatus calculationStatus = UpdateFb4HDetailsForTheDay(currentDate, dataList,
                        operationTimer);

                    // The completion callback fires only after Success, which is returned only
                    // once both of today's records have been saved.
                    if (EnumFb4HCalculationStatus.Success == calculationStatus)
                    {
                        //Logic to intimate the front end that the db update has completed
                        if (_fb4HNewDataCallback != null)
                        {
                            // The flag tells the UI whether listening effort has just become
                            // available; this overload does not resend the package data.
                            _fb4HNewDataCallback.Fb4HDataUpdated(_notifyUiAboutListeningEffort);
                        }
                        else
                        {
                            Log.Message(
                                string.Format(
                                    "{0} Fitbitcallback is null . So F4HData is not updated to UI Layer",
                                        LogTag));
                        }
                    }
                    else
                    {
                        // On Failure the exception has already been logged inside
                        // UpdateFb4HDetailsForTheDay, and the UI gets no completion callback.
                        Log.Message(
                            string.Format(
                                "{0} Fb4H calculation failed",
                                LogTag));
                    }
                }
                else
                {
                    // An invalid batch is dropped without a retry; the next call to
                    // StartFb4HOperations reads afresh.
                    Log.Message(
                        string.Format(
                            "{0} Invalid fitbit data",
                            LogTag));
                }
            }
            catch (Exception scanException)
            {
                // Logged only. The partial state left behind depends on where the exception was
                // thrown, because the day records are saved only at the end of
                // UpdateFb4HDetailsForTheDay.
                Log.Exception(scanException);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Calculates the values for Fb4H calculation details table and stores it.
        /// </summary>
        /// <param name="fb4HPackages">The fb4h packages.</param>
        /// <param name="operationTimer">The operation timer.</param>
        /// <param name="currentDate">The current date.</param>
        /// <returns> Indicates whether the calcuation and updating fb4h details for the day was sucessful</returns>
        private EnumFb4HCalculationStatus UpdateFb4HDetailsForTheDay(string currentDate,
            List<Fb4HPackage> fb4HPackages, int operationTimer)
        {
            // Update the record for day 
            try
            {
                // Both lookups use the same MMddyyyy key. A null calculation record is how the
                // code detects the first read of a new day.
                var currentDayFb4HCalcRecord = _fb4HDataManager.GetFb4HCalculationDetails(currentDate);

                var currentDayFb4HSummaryRecord = _fb4HDataManager.GetFb4HSummary(currentDate);

                // Minutes since local midnight, for example 870 at 14:30. The value caps both
                // today's share of the gap and today's usage time.
                int totalMinsOver = TotalMinsOver();

                // First read of the day: the accumulated shared-preference state is cleared, and
                // both records are created fresh, even if a summary for today already existed.
                if (currentDayFb4HCalcRecord == null)
                {
                    // Clear the shared preferences
                    ClearSharedPreferencesValues();

                    // First and last timer both start at the current counter, so the usage
                    // computed from this record starts from this read.
                    currentDayFb4HCalcRecord = new Fb4HCalculationDetails()
                    {
                        Date = currentDate,
                        FirstKnownOpTimer = operationTimer,
                        LastKnownOpTimer = operationTimer
                    };

                    // Starts unavailable; FillListeningEffortCalculationData flips it once 240
                    // package minutes have built up for the day.
                    currentDayFb4HSummaryRecord = new Fb4HSummary()
                    {
                        Date = currentDate,
                        IsListeningEffortAvailable = false
                    };

                    // Calculate previous day gap
                    var previousDayFb4HCalcRecord = GetPreviousDayFb4HCalculationDetails(currentDate);

                    // The gap is split only when both previous-day records exist. With either
                    // missing, today simply starts at the current timer.
                    var previousDayFb4HSummaryRecord = GetPreviousDayFb4HSummary(currentDate);

                    // Both records are needed, because the split reads the previous day's
                    // LastKnownOpTimer and its UsageTimeCounter.
                    if (previousDayFb4HCalcRecord != null && previousDayFb4HSummaryRecord != null)
                    {
                        // We have a record for previous day
                        int previousDayEndOpTimer = previousDayFb4HCalcRecord.LastKnownOpTimer;
                        // Calculate the diff
                        int diffInUsageTime = currentDayFb4HCalcRecord.FirstKnownOpTimer -
                                              previousDayEndOpTimer;

                        // A jump of up to 15 counts, one batch's worth, is left unassigned.
                        // Example: yesterday ended at 1000 and today starts at 1100, so the
                        // difference is 100 and it is split.
                        if (diffInUsageTime > Fb4HPackageCount)
                        {
                            // The diffrence in usage time is the opertation time counter increment difference
                            // between end of day 1 counter and start of day 2 counter. 
                            // The Diff should be distributed itween the end of day 1 and start of day 2.
                            // Day 2 gets half of the diff, at most the minutes passed today.
                            // Day 1 gets half of the diff, at most the time left in that day.

                            Log.Message(
                            string.Format(
                                "{0} diffInUsageTime : {1}",
                                LogTag,
                                diffInUsageTime));

                            // Today gets half the difference, but never more than the minutes
                            // elapsed today. Example: difference 100 gives a half of 50; at 00:20
                            // (20 minutes) the gap is 20, and at 02:00 (120 minutes) it is 50.
                            // Integer division truncates, so a difference of 101 still gives 50.
                            if (totalMinsOver < diffInUsageTime / 2)
                            {
                                currentDayFb4HCalcRecord.PreviousDayOpTimerGap = totalMinsOver;
                            }
                            else
                            {
                                currentDayFb4HCalcRecord.PreviousDayOpTimerGap = diffInUsageTime / 2;
                            }

                            Log.Message(
                                string.Format("{0} ", LogTag) +
                                "Updated current day fb4h calc record with PreviousDayOpTimerGap : " +
                                string.Format("{0}", currentDayFb4HCalcRecord.PreviousDayOpTimerGap));

                            // of other half of the diff is lesser than remaining time in the day (1440 - actual Op timer + prev day gap)
                            var usageTime = previousDayFb4HSummaryRecord.UsageTimeCounter;

                            // Yesterday gets half, capped so that its usage plus the gap does not
                            // pass 1440. Example: usage 1400 and half 50 gives 1450, so the gap
                            // becomes 40. The two halves are capped separately, so together they
                            // can be less than the difference.
                            if (usageTime + (diffInUsageTime / 2) <= TotalMinsInADay)
                            {
                                previousDayFb4HCalcRecord.NextDayOpTimerGap = diffInUsageTime / 2;
                            }
                            else
                            {
                                previousDayFb4HCalcRecord.NextDayOpTimerGap = TotalMinsInADay -
                                    usageTime;
                            }

                            Log.Message(
                                string.Format("{0} ", LogTag) +
                                "Updated previous day fb4h record with NextDayOpTimerGap : " +
                                string.Format("{0}", previousDayFb4HCalcRecord.NextDayOpTimerGap));

                            // Calculate & Update the previous days usage time counter
                            previousDayFb4HSummaryRecord.UsageTimeCounter = _fb4HCalculator
                                .CalculateUsageTime(
                                    previousDayFb4HCalcRecord);

                            Log.Message(
                                string.Format("{0} ", LogTag) +
                                "Updated previous day fb4h record with usagetimecounter : " +
                                string.Format("{0}", previousDayFb4HSummaryRecord.UsageTimeCounter));


                            // The previous day's records are rewritten only in this gap branch.
                            // Its usage counter is recomputed by CalculateUsageTime from the
                            // calculation record that now carries NextDayOpTimerGap.
                            _fb4HDataManager.SaveFb4HCalculationDetails(previousDayFb4HCalcRecord);
                            _fb4HDataManager.SaveFb4HSummary(previousDayFb4HSummaryRecord);
                        }
                        else
                        {
                            // No update to the previous day
                            Log.Message(
                                string.Format(
                                    "{0} Calculate current day fb4h record usagetimecounter",
                                    LogTag));
                        }
                    }
                    else
                    {
                        // Update the current days calc with optimer counter
                        currentDayFb4HCalcRecord.LastKnownOpTimer = operationTimer;
                        // Only reached when a previous-day record is missing; the timer was
                        // already set to the same value when the record was created.
                        Log.Message(
                            string.Format("{0} ", LogTag) +
                            "Updated current day fb4h record with LastKnownOpTimer : " +
                            currentDayFb4HCalcRecord.LastKnownOpTimer);
                    }
                }
                else
                {
                    // Later reads of the same day only move LastKnownOpTimer forward;
                    // FirstKnownOpTimer and PreviousDayOpTimerGap keep the values set on the day's
                    // first read.
                    currentDayFb4HCalcRecord.LastKnownOpTimer = operationTimer;
                    Log.Message(
                        string.Format("{0} ", LogTag) +
                        "Updated current day fb4h record with LastKnownOpTimer : " +
                        string.Format("{0}", currentDayFb4HCalcRecord.LastKnownOpTimer));
                }

                // In any case we calculate the current day usage Time
                var usageTimeCalc = _fb4HCalculator.CalculateUsageTime(currentDayFb4HCalcRecord);

                // Check if current time is less than the total time
                if (usageTimeCalc <= totalMinsOver)
                {
                    // Usage can never exceed the minutes elapsed today. Example: a computed 900 at
                    // 14:30 (870 minutes) is stored as 870, which absorbs timer jumps the gap
                    // logic did not assign.
                    currentDayFb4HSummaryRecord.UsageTimeCounter = usageTimeCalc;
                }
                else
                {
                    // To handle data loss (gaps in Op Timer)
                    // Consider current time for calculation 
                    // instead of bluetooth received Op Timer
                    currentDayFb4HSummaryRecord.UsageTimeCounter = totalMinsOver;
                }

                Log.Message(
                    string.Format("{0} ", LogTag) +
                    "Updated current day fb4h record with usagetimecounter : " +
                    string.Format("{0}", currentDayFb4HSummaryRecord.UsageTimeCounter));

                // Fill the data in SummaryTable
                FillMedianAndAverageDbData(fb4HPackages, ref currentDayFb4HSummaryRecord);
                // Runs after the median step, which appends this batch to the day-long noise-level
                // lists read here, and before the maximum step, because it adds this batch's
                // counts to WindlessMinutes.
                FillListeningEffortCalculationData(fb4HPackages, ref currentDayFb4HCalcRecord,
                    ref currentDayFb4HSummaryRecord);
                // Reads WindlessMinutes as just updated, so the windless branch is taken as soon
                // as any windless package has been seen today.
                FillMaximumDbForTheDay(fb4HPackages, ref currentDayFb4HSummaryRecord, ref currentDayFb4HCalcRecord);
                // Reads the per-batch median lists that FillMedianAndAverageDbData stored earlier
                // in this same update.
                FillSoundDistributionLevels(ref currentDayFb4HSummaryRecord, ref currentDayFb4HCalcRecord);

                // Is Ovd Training flag set in configuration??
                var configfile = _configFileManager.GetConfigFile();
                // A missing config file or an unset flag skips the communication-bar step, so
                // neither the own-voice lists nor the summary's CommunicationBar fields change on
                // this read.
                if (null != configfile && configfile.OwnVoiceDetectionTraining)
                {
                    // Runs last because it only reads the wind-minute totals updated by the
                    // listening-effort step.
                    FillCommunicationBarValue(fb4HPackages, ref currentDayFb4HSummaryRecord, ref currentDayFb4HCalcRecord);
                }

                // Update/save to DB
                _fb4HDataManager.SaveFb4HCalculationDetails(currentDayFb4HCalcRecord);
                // Calculation details are saved before the summary. An exception anywhere above
                // skips both saves for today, though previous-day records saved in the gap branch
                // stay saved.
                _fb4HDataManager.SaveFb4HSummary(currentDayFb4HSummaryRecord);

                // Success means both of today's records were handed to the data manager without
                // throwing.
                return EnumFb4HCalculationStatus.Success;
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
                // Every exception in the day update ends here, so StartFb4HOperations only sees
                // the status and never the exception itself.
                return EnumFb4HCalculationStatus.Failure;
            }
        }

        /// <summary>
        /// Clears the shared preferences values.
        /// </summary>
        private void ClearSharedPreferencesValues()
        {
            // Clears all eleven per-day keys, both wind categories, so that appending starts from
            // nothing on the first read of a new day. The stored maxima are cleared too, so the
            // running maximum restarts each day.
            _sharedPreference.ClearValue(MeanIndexKey);
            _sharedPreference.ClearValue(WindlessMeanValuesKey);
            _sharedPreference.ClearValue(AllWindlessNoiseLevelsKey);
            _sharedPreference.ClearValue(AllPackageWindlessMeanValuesKey);
            _sharedPreference.ClearValue(WindlessOvdValuesKey);
            _sharedPreference.ClearValue(WindlessMax);

            _sharedPreference.ClearValue(WindnoiseMeanValuesKey);
            _sharedPreference.ClearValue(AllWindnoiseNoiseLevelsKey);
            _sharedPreference.ClearValue(AllPackageWindnoiseMeanValuesKey);
            _sharedPreference.ClearValue(WindnoiseOvdValuesKey);
            _sharedPreference.ClearValue(WindnoiseMax);
        }

        /// <summary>
        /// Fills the sound distribution levels.
        /// </summary>
        /// <param name="currentDayFb4HSummaryRecord">The current day fb summary record.</param>
        /// <param name="currentDayFb4HCalcRecord">The current day fb calc record.</param>
        private void FillSoundDistributionLevels(ref Fb4HSummary currentDayFb4HSummaryRecord,
            ref Fb4HCalculationDetails currentDayFb4HCalcRecord)
        {
            // Chosen below by wind category, then split into low, moderate and high counts by the
            // calculator.
            List<int> meanValues;

            // The windless per-batch medians are used whenever any windless minute was recorded
            // today, even if most minutes were wind-noise; the wind-noise list is used only on
            // days with no windless minute so far.
            if (currentDayFb4HCalcRecord.WindlessMinutes > 0)
            {
                meanValues =
                    _sharedPreference.GetStringList(AllPackageWindlessMeanValuesKey).Select(int.Parse).ToList();
            }
            else
            {
                meanValues =
                    _sharedPreference.GetStringList(AllPackageWindnoiseMeanValuesKey).Select(int.Parse).ToList();
            }
            int lowValue, moderateValue, highValue;
            // The calculator fills the three counts through out parameters, and they overwrite the
            // summary's previous distribution instead of adding to it.
            _fb4HCalculator.CalculateSoundLevelDistribution(meanValues, out lowValue,
                out moderateValue, out highValue);
            currentDayFb4HSummaryRecord.Low = lowValue;
            currentDayFb4HSummaryRecord.Moderate = moderateValue;
            currentDayFb4HSummaryRecord.High = highValue;
        }

        /// <summary>
        /// Fills the maximum db for the day.
        /// </summary>
        /// <param name="fb4HPackages">The fb4h packages.</param>
        /// <param name="currentDayFb4HSummaryRecord">The current day fb summary record.</param>
        /// <param name="currentDayFb4HCalcRecord">The current day fb calc record.</param>
        private void FillMaximumDbForTheDay(List<Fb4HPackage> fb4HPackages,
            ref Fb4HSummary currentDayFb4HSummaryRecord, ref Fb4HCalculationDetails currentDayFb4HCalcRecord)
        {
            //filter the wind list
            List<int> windlessValues = new List<int>();
            List<int> windnoiseValues = new List<int>();


            // Packages with Wind of 0.1 or less count as windless, the same threshold every other
            // step uses. LevelMax is truncated toward zero, so 72.9 becomes 72.
            foreach (var package in fb4HPackages)
            {
                if (package.Wind <= 0.1)
                {
                    int maxValue = (int)(package.LevelMax);
                    windlessValues.Add(maxValue);
                }
                else
                {
                    int maxValue = (int)(package.LevelMax);
                    windnoiseValues.Add(maxValue);
                }
            }
            int lastdayMaximumdB;

            // The branch follows the day's wind totals, not this batch. A batch made only of
            // wind-noise packages on a day with windless minutes sends an empty windless list to
            // CalculateMaximumDb.
            if (currentDayFb4HCalcRecord.WindlessMinutes > 0)
            {
                // Calulate max db for windless packages
                int windlessMax = _fb4HCalculator.CalculateMaximumDb(windlessValues);

                // The stored text keeps the highest windless maximum seen today. When it is
                // missing or empty, this batch's maximum becomes the day's value.
                var lastdayWindlessMax = _sharedPreference.GetString(WindlessMax);
                if (string.IsNullOrEmpty(lastdayWindlessMax))
                {
                    _sharedPreference.SetString(WindlessMax, windlessMax.ToString());
                    lastdayMaximumdB = windlessMax;
                }
                else
                {
                    int _lastdayWindlessMax;
                    // If the stored text is not a number, TryParse leaves 0, so any positive new
                    // maximum replaces it.
                    int.TryParse(lastdayWindlessMax,
                        out _lastdayWindlessMax);

                    // Only a higher value is written back. Example: stored 85 and this batch 80
                    // gives 85 in the summary, and the stored value stays 85.
                    if (windlessMax > _lastdayWindlessMax)
                    {
                        _sharedPreference.SetString(WindlessMax, windlessMax.ToString());
                        lastdayMaximumdB = windlessMax;
                    }
                    else
                    {
                        lastdayMaximumdB = _lastdayWindlessMax;
                    }
                }
            }
            else
            {
                // Calculate max db for wind noise
                var windnoiseMax = _fb4HCalculator.CalculateMaximumDb(windnoiseValues);

                // The wind-noise maximum is kept under its own key, so the two categories keep
                // separate running maxima for the day.
                var lastdayWindnoiseMax = _sharedPreference.GetString(WindnoiseMax);
                if (string.IsNullOrEmpty(lastdayWindnoiseMax))
                {
                    _sharedPreference.SetString(WindnoiseMax, windnoiseMax.ToString());
                    lastdayMaximumdB = windnoiseMax;
                }
                else
                {
                    int _lastdayWindnoiseMax;
                    int.TryParse(lastdayWindnoiseMax,
                        out _lastdayWindnoiseMax);

                    // Same running-maximum rule as the windless branch: only a higher value is
                    // written back.
                    if (windnoiseMax > _lastdayWindnoiseMax)
                    {
                        _sharedPreference.SetString(WindnoiseMax, windnoiseMax.ToString());
                        lastdayMaximumdB = windnoiseMax;
                    }
                    else
                    {
                        lastdayMaximumdB = _lastdayWindnoiseMax;
                    }
                }
            }

            // Update Summary Data record
            currentDayFb4HSummaryRecord.MaximumdB = lastdayMaximumdB;
        }

        /// <summary>
        /// Fills the median and average db data.
        /// </summary>
        /// <param name="fb4HPackages">The fb4h packages.</param>
        /// <param name="currentDayFb4HSummaryRecord">The current day fb4h summary record.</param>
        private void FillMedianAndAverageDbData(List<Fb4HPackage> fb4HPackages,
            ref Fb4HSummary currentDayFb4HSummaryRecord)
        {
            // Values are kept as strings because the shared-preference store holds string lists;
            // they are parsed back to int before each calculation.
            var windlessList = new List<string>();
            var windnoiseList = new List<string>();

            // Each package's LevelMean is truncated to int and sorted into windless or wind-noise
            // by the 0.1 wind threshold.
            foreach (var package in fb4HPackages)
            {
                //filter the wind list
                int meanValue = (int)(package.LevelMean);
                if (package.Wind <= 0.1)
                {
                    windlessList.Add(meanValue.ToString());
                }
                else
                {
                    windnoiseList.Add(meanValue.ToString());
                }
            }

            // Get the current time Index
            string currenttimeIndex = GetMeanIndex();

            // Save the calculated mean values to shared preference.
            var lastTimeIndex = _sharedPreference.GetString(MeanIndexKey);

            // A missing slot key, on the first read after the clear, starts the current half-hour
            // slot with this batch's values.
            if (string.IsNullOrEmpty(lastTimeIndex))
            {
                _sharedPreference.SetString(MeanIndexKey, currenttimeIndex);
                _sharedPreference.SetStringList(WindlessMeanValuesKey, windlessList);
                _sharedPreference.SetStringList(WindnoiseMeanValuesKey, windnoiseList);
            }
            else
            {
                // In the same half-hour slot, this batch is appended to the slot's windless
                // values; an empty or missing stored windless list is replaced by the batch
                // instead.
                if (lastTimeIndex == currenttimeIndex)
                {
                    var lastMeanWindlessValues =
                        _sharedPreference.GetStringList(WindlessMeanValuesKey);
                    if (null != lastMeanWindlessValues && lastMeanWindlessValues.Count > 0)
                    {
                        lastMeanWindlessValues.AddRange(windlessList);
                        _sharedPreference.SetStringList(WindlessMeanValuesKey, lastMeanWindlessValues);
                    }
                    else
                    {
                        _sharedPreference.SetStringList(WindlessMeanValuesKey, windlessList);
                    }

                    var lastMeanWindnoiseValues =
                        _sharedPreference.GetStringList(WindnoiseMeanValuesKey);
                    if (null != lastMeanWindnoiseValues && lastMeanWindnoiseValues.Count > 0)
                    {
                        lastMeanWindnoiseValues.AddRange(windnoiseList);
                        _sharedPreference.SetStringList(WindnoiseMeanValuesKey, lastMeanWindnoiseValues);
                    }
                }
                else if (lastTimeIndex != currenttimeIndex)
                {
                    _sharedPreference.SetString(MeanIndexKey, currenttimeIndex);
                    _sharedPreference.SetStringList(WindlessMeanValuesKey, windlessList);
                    _sharedPreference.SetStringList(WindnoiseMeanValuesKey, windnoiseList);
                }
            }

            // Get all noise levels 
            var lastDayWindlessAllNoiseValues =
                _sharedPreference.GetStringList(AllWindlessNoiseLevelsKey);
            var lastDayWindnoiseAllNoiseValues =
                _sharedPreference.GetStringList(AllWindnoiseNoiseLevelsKey);

            // since we are for to compute average daily noise we maintain a separate list to save all noise levels
            if (null == lastDayWindlessAllNoiseValues)
            {
                // Unlike the slot lists, the day-long lists are never reset during the day; each
                // batch's package means are appended, and they feed AveragedB and the
                // listening-effort calculation.
                _sharedPreference.SetStringList(AllWindlessNoiseLevelsKey, windlessList);
            }
            else
            {
                lastDayWindlessAllNoiseValues.AddRange(windlessList);
                _sharedPreference.SetStringList(AllWindlessNoiseLevelsKey, lastDayWindlessAllNoiseValues);
            }

            if (null == lastDayWindnoiseAllNoiseValues)
            {
                _sharedPreference.SetStringList(AllWindnoiseNoiseLevelsKey, windnoiseList);
            }
            else
            {
                lastDayWindnoiseAllNoiseValues.AddRange(windnoiseList);
                _sharedPreference.SetStringList(AllWindnoiseNoiseLevelsKey, lastDayWindnoiseAllNoiseValues);
            }

            // Save the mean values of each package each hour to calucalte the  sound levels distribution
            if (windlessList.Count > 0)
            {
                // One median per batch is appended for the distribution. A batch with any windless
                // package contributes its windless median only. Example: 10 windless and 5
                // wind-noise packages append the median of the 10, and the other 5 add nothing to
                // either per-batch list.
                List<int> lastDayWindLessMeanValues = windlessList.Select(int.Parse).ToList();
                var avgLastDayWindLessNoiseValues =
                    _fb4HCalculator.CalculateMedian(lastDayWindLessMeanValues);
                var lastDayPackageWindlessMeanValues =
                    _sharedPreference.GetStringList(
                        AllPackageWindlessMeanValuesKey);

                if (null == lastDayPackageWindlessMeanValues)
                {
                    _sharedPreference.SetStringList(AllPackageWindlessMeanValuesKey,
                        new List<string>()
                        {
                        avgLastDayWindLessNoiseValues.ToString()
                        });
                }
                else
                {
                    lastDayPackageWindlessMeanValues.AddRange(new List<string>()
                        {
                            avgLastDayWindLessNoiseValues.ToString()
                        });
                    _sharedPreference.SetStringList(AllPackageWindlessMeanValuesKey,
                        lastDayPackageWindlessMeanValues);
                }
            }
            else
            {
                // Reached only when the batch has no windless package, so this median covers all
                // 15 packages.
                List<int> lastDayWindNoiseMeanValues = windnoiseList.Select(int.Parse).ToList();
                var avgLastDayWindNoiseNoiseValues =
                    _fb4HCalculator.CalculateMedian(lastDayWindNoiseMeanValues);

                var lastDayPackageWindnoiseMeanValues =
                    _sharedPreference.GetStringList(
                        AllPackageWindnoiseMeanValuesKey);

                if (null == lastDayPackageWindnoiseMeanValues)
                {
                    _sharedPreference.SetStringList(
                        AllPackageWindnoiseMeanValuesKey,
                        new List<string>()
                        {
                        avgLastDayWindNoiseNoiseValues.ToString()
                        });
                }
                else
                {
                    lastDayPackageWindnoiseMeanValues.AddRange(new List<string>()
                        {
                            avgLastDayWindNoiseNoiseValues.ToString()
                        });
                    _sharedPreference.SetStringList(
                        AllPackageWindnoiseMeanValuesKey,
                        lastDayPackageWindnoiseMeanValues);
                }
            }

            // Once the slot lists are updated, the slot's median is taken from its windless
            // values, or from its wind-noise values when the windless list is empty.
            List<string> lastWindlessMeanValuesString =
                _sharedPreference.GetStringList(WindlessMeanValuesKey);

            List<int> lastWindlessMeanValues;

            // This relies on the slot list having been written earlier in this method, which
            // happens on each path above.
            if (lastWindlessMeanValuesString.Count > 0)
            {
                lastWindlessMeanValues =
                    lastWindlessMeanValuesString.Select(int.Parse).ToList();
            }
            else
            {
                List<string> lastWindnoiseMeanValuesString =
                    _sharedPreference.GetStringList(WindnoiseMeanValuesKey);

                lastWindlessMeanValues =
                   lastWindnoiseMeanValuesString.Select(int.Parse).ToList();
            }
            // An empty slot list leaves every Mean field on the summary unchanged.
            if (null != lastWindlessMeanValues && lastWindlessMeanValues.Count > 0)
            {
                var currentMean = _fb4HCalculator.CalculateMedian(lastWindlessMeanValues);

                // The median goes into the summary's Mean field for the current half-hour,
                // overwriting the value an earlier read in the same slot wrote.
                UpdateMean(currentMean, currenttimeIndex, ref currentDayFb4HSummaryRecord);
            }

            // Calculate Average db and save
            var lastDayWindlessAllNoiseLevels =
                _sharedPreference.GetStringList(AllWindlessNoiseLevelsKey);
            // The average uses every windless package mean recorded today when there is any;
            // otherwise it uses the day's wind-noise means.
            if (lastDayWindlessAllNoiseLevels.Count > 0)
            {
                if (null != lastDayWindlessAllNoiseLevels && lastDayWindlessAllNoiseLevels.Count > 0)
                {
                    List<int> listLastDayWindlessAllNoiseLevels =
                        lastDayWindlessAllNoiseLevels.Select(int.Parse).ToList();
                    var averageDb =
                        _fb4HCalculator.CalculateAverageDb(listLastDayWindlessAllNoiseLevels);
                    currentDayFb4HSummaryRecord.AveragedB = averageDb;
                }
            }
            else
            {
                // When both day lists are empty, AveragedB keeps the value it already had on the
                // summary.
                var lastDayWindnoiseAllNoiseLevels =
                    _sharedPreference.GetStringList(AllWindnoiseNoiseLevelsKey);

                if (null != lastDayWindnoiseAllNoiseLevels && lastDayWindnoiseAllNoiseLevels.Count > 0)
                {
                    List<int> listLastDayWindnoiseAllNoiseValues =
                        lastDayWindnoiseAllNoiseLevels.Select(int.Parse).ToList();
                    var averageDb =
                        _fb4HCalculator.CalculateAverageDb(listLastDayWindnoiseAllNoiseValues);
                    currentDayFb4HSummaryRecord.AveragedB = averageDb;
                }
            }
        }

        /// <summary>
        /// Adds this batch's per-class counts to the day totals on the calculation record, sorting
        /// each package by the wind threshold, and counts each package as one minute. Once the day
        /// reaches 240 package minutes it recomputes listening effort from the day's noise levels
        /// and marks it available.
        /// </summary>
        private void FillListeningEffortCalculationData(List<Fb4HPackage> fb4HPackages,
            ref Fb4HCalculationDetails fbCalcRecord,
            ref Fb4HSummary fbSummaryRecord)
        {
            // Running sums of Class1Raw to Class6Raw for windless packages, named after the
            // situation each class is mapped to in GetDominantListeningSituations.
            int windlessPatternSpeechInQuiet = 0,
                windlessPatternSpeechInNoise = 0,
                windlessPatternNoise = 0,
                windlessPatternMusic = 0,
                windlessPatternCar = 0,
                windlessPatternQuiet = 0;

            // The same six sums for packages above the wind threshold.
            int windnoisePatternSpeechInQuiet = 0,
                windnoisePatternSpeechInNoise = 0,
                windnoisePatternNoise = 0,
                windnoisePatternMusic = 0,
                windnoisePatternCar = 0,
                windnoisePatternQuiet = 0;

            int windlessFb4HCount = 0;
            int windnoiseFb4HCount = 0;

            // A batch holds 15 packages, so each read adds 15 to the combined minute count,
            // however they split between the wind categories.
            foreach (var fb4HPackage in fb4HPackages)
            {
                if (fb4HPackage.Wind <= 0.1)
                {
                    windlessFb4HCount++;
                    windlessPatternSpeechInQuiet += fb4HPackage.Class1Raw;
                    windlessPatternSpeechInNoise += fb4HPackage.Class2Raw;
                    windlessPatternNoise += fb4HPackage.Class3Raw;
                    windlessPatternMusic += fb4HPackage.Class4Raw;
                    windlessPatternCar += fb4HPackage.Class5Raw;
                    windlessPatternQuiet += fb4HPackage.Class6Raw;
                }
                else
                {
                    windnoiseFb4HCount++;
                    windnoisePatternSpeechInQuiet += fb4HPackage.Class1Raw;
                    windnoisePatternSpeechInNoise += fb4HPackage.Class2Raw;
                    windnoisePatternNoise += fb4HPackage.Class3Raw;
                    windnoisePatternMusic += fb4HPackage.Class4Raw;
                    windnoisePatternCar += fb4HPackage.Class5Raw;
                    windnoisePatternQuiet += fb4HPackage.Class6Raw;
                }
            }

            // These totals live on the calculation record that is saved at the end of the update,
            // so they build up across all reads of the day and restart only with a new record.
            fbCalcRecord.WindlessMinutes += windlessFb4HCount;
            fbCalcRecord.WindnoiseMinutes += windnoiseFb4HCount;
            fbCalcRecord.WindlessSpeechInQuietMinutes += windlessPatternSpeechInQuiet;
            fbCalcRecord.WindlessSpeechInNoiseMinutes += windlessPatternSpeechInNoise;
            fbCalcRecord.WindlessNoiseMinutes += windlessPatternNoise;
            fbCalcRecord.WindlessMusicMinutes += windlessPatternMusic;
            fbCalcRecord.WindlessCarMinutes += windlessPatternCar;
            fbCalcRecord.WindlessQuietMinutes += windlessPatternQuiet;

            fbCalcRecord.WindnoiseSpeechInQuietMinutes += windnoisePatternSpeechInQuiet;
            fbCalcRecord.WindnoiseSpeechInNoiseMinutes += windnoisePatternSpeechInNoise;
            fbCalcRecord.WindnoiseNoiseMinutes += windnoisePatternNoise;
            fbCalcRecord.WindnoiseMusicMinutes += windnoisePatternMusic;
            fbCalcRecord.WindnoiseCarMinutes += windnoisePatternCar;
            fbCalcRecord.WindnoiseQuietMinutes += windnoisePatternQuiet;

            // The threshold counts packages, 15 per read. Example: 15 reads give 225 minutes and
            // no effort; the 16th gives 240, and effort is recomputed on that read and every read
            // after it.
            if (fbCalcRecord.WindlessMinutes + fbCalcRecord.WindnoiseMinutes >= 240)
            {
                // Calculated for different addded values of windless and windnoise filters
                var noiseLevels = new List<float>();
                // The windless noise levels are used whenever the day has any windless minute. If
                // the chosen list is missing or empty, an empty list is passed to the calculator.
                if (fbCalcRecord.WindlessMinutes > 0)
                {
                    var values = _sharedPreference.GetStringList(AllWindlessNoiseLevelsKey);
                    if (null != values && values.Count > 0)
                    {
                        // The stored strings come from int.ToString, so float.Parse reads whole
                        // numbers.
                        noiseLevels = values.Select(float.Parse).ToList();
                    }
                }
                else
                {
                    var values = _sharedPreference.GetStringList(AllWindnoiseNoiseLevelsKey);
                    if (null != values && values.Count > 0)
                    {
                        noiseLevels = values.Select(float.Parse).ToList();
                    }
                }

                // Calculate listening effort after 4 hrs time wearing
                fbSummaryRecord.ListeningEffort = _fb4HCalculator.CalculateListeningEffort(noiseLevels, fbCalcRecord);

                //After calculating set this flag , So we intimate the UI to update the listening #effort flag
                if (false == fbSummaryRecord.IsListeningEffortAvailable)
                {
                    // Set only on the transition from false. The summary is reloaded from the
                    // database on later reads, so the UI is told once per day, not on every
                    // recalculation.
                    fbSummaryRecord.IsListeningEffortAvailable = true;

                    // Intimate the UI to update the listening effort flag
                    _notifyUiAboutListeningEffort = true;
                }
            }
        }

        /// <summary>
        /// This method would find out the depominant listening situations for each packet
        /// </summary>
        /// <param name="fb4HPackage">The package</param>
        /// <returns>A Set of listening situations</returns>
        private List<EnumListeningSituation> GetDominantListeningSituations(Fb4HPackage fb4HPackage)
        {
            // Returns every situation that shares the highest class value. Example: Class1Raw 40,
            // Class2Raw 40 and the rest lower gives SpeechInQuiet and SpeechInNoise.
            var listeningSituations = new List<EnumListeningSituation>();
            var listeningSituationPercents = new Dictionary<EnumListeningSituation, int>();
            listeningSituationPercents.Add(EnumListeningSituation.SpeechInQuiet, fb4HPackage.Class1Raw);
            listeningSituationPercents.Add(EnumListeningSituation.SpeechInNoise, fb4HPackage.Class2Raw);
            listeningSituationPercents.Add(EnumListeningSituation.Noise, fb4HPackage.Class3Raw);
            listeningSituationPercents.Add(EnumListeningSituation.Music, fb4HPackage.Class4Raw);
            listeningSituationPercents.Add(EnumListeningSituation.Car, fb4HPackage.Class5Raw);
            listeningSituationPercents.Add(EnumListeningSituation.Quiet, fb4HPackage.Class6Raw);
            
            // Starting at 0 means a value is a candidate only if it is at least 0. If all six are
            // 0, all six are returned as tied.
            var maxValue = 0;

            // Iterate to find the maximum value
            foreach (var listeningSituation in listeningSituationPercents)
            {
                // The greater-or-equal test still finds the single maximum value; ties are
                // collected in the second pass.
                if (listeningSituation.Value >= maxValue)
                {
                    maxValue = listeningSituation.Value;
                }
            }

            // Iterate again to fetch listening situations matchin the max value
            foreach (var listeningSituation in listeningSituationPercents)
            {
                // The order of the returned situations does not matter to the only caller shown,
                // which checks just the count and the first entry.
                if (listeningSituation.Value == maxValue)
                {
                    listeningSituations.Add(listeningSituation.Key);
                }
            }

            return listeningSituations;
        }

        /// <summary>
        /// Collects OwnVoiceRaw values for the day, split by wind, and once the day reaches 240
        /// package minutes turns them into the communication-bar percentage. A package is used only
        /// when one situation alone dominates and that situation is neither Car nor Music; ties and
        /// those two situations are skipped.
        /// </summary>
        private void FillCommunicationBarValue(List<Fb4HPackage> fb4HPackages,
            ref Fb4HSummary currentDayFb4HSummaryRecord, ref Fb4HCalculationDetails currentDayFb4HCalcRecord)
        {
            // Packages that fail the dominance filter add nothing, so these lists can be shorter
            // than the batch or empty.
            var windlessOvdValues = new List<string>();
            var windnoiseOvdValues = new List<string>();

            
            // Dominance is worked out per package from its own six class values, not from the day
            // totals.
            foreach (var package in fb4HPackages)
            {
                var dominantListeningSituations = GetDominantListeningSituations(package);
                // filter the dominant listening situation is of count 1 && the listening situation is not car and music
                if ((1 == dominantListeningSituations.Count) && 
                    (EnumListeningSituation.Car != dominantListeningSituations[0]) &&
                    (EnumListeningSituation.Music != dominantListeningSituations[0]))
                {
                    //filter the wind list
                    if (package.Wind <= 0.1)
                    {
                        windlessOvdValues.Add(package.OwnVoiceRaw.ToString());
                    }
                    else
                    {
                        windnoiseOvdValues.Add(package.OwnVoiceRaw.ToString());
                    }
                }
            }

            // Own-voice values for the whole day are kept apart from the slot and noise-level
            // lists and are cleared only with the other per-day keys.
            var lastDayWindlessOvdValues =
                _sharedPreference.GetStringList(WindlessOvdValuesKey);
            var lastDayWindnoiseOvdValues =
                _sharedPreference.GetStringList(WindnoiseOvdValuesKey);

            // we maintain a separate list to save all own voice values of the day
            if (null == lastDayWindlessOvdValues)
            {
                // A missing list is created from this batch, even if the batch added nothing.
                _sharedPreference.SetStringList(WindlessOvdValuesKey, windlessOvdValues);
            }
            else
            {
                lastDayWindlessOvdValues.AddRange(windlessOvdValues);
                _sharedPreference.SetStringList(WindlessOvdValuesKey, lastDayWindlessOvdValues);
            }

            if (null == lastDayWindnoiseOvdValues)
            {
                _sharedPreference.SetStringList(WindnoiseOvdValuesKey, windnoiseOvdValues);
            }
            else
            {
                lastDayWindnoiseOvdValues.AddRange(windnoiseOvdValues);
                _sharedPreference.SetStringList(WindnoiseOvdValuesKey, lastDayWindnoiseOvdValues);
            }

            // Calculate the Total Mins of Windless & Windnoise 
            int totaMins = currentDayFb4HCalcRecord.WindlessMinutes + currentDayFb4HCalcRecord.WindnoiseMinutes;
            // The same 240-minute threshold as listening effort, read from totals that step
            // already updated in this run.
            if (240 <= totaMins)
            {
                Log.Message(
                    string.Format(
                        "{0} total mins : {1} Calculate communication bar value ",
                        LogTag, totaMins));

                // Calculated for different addded values of windless and windnoise filters
                var ovdValues = new List<int>();
                // As elsewhere, the windless own-voice values are chosen whenever the day has any
                // windless minute.
                if (currentDayFb4HCalcRecord.WindlessMinutes > 0)
                {
                    var values = _sharedPreference.GetStringList(WindlessOvdValuesKey);
                    if (null != values && values.Count > 0)
                    {
                        ovdValues = values.Select(int.Parse).ToList();
                    }
                }
                else
                {
                    var values = _sharedPreference.GetStringList(WindnoiseOvdValuesKey);
                    if (null != values && values.Count > 0)
                    {
                        ovdValues = values.Select(int.Parse).ToList();
                    }
                }

                // CalculateActivityPattern returns a value that is scaled by 100 and truncated, so
                // 0.457 would become 45.
                var actvityPercent = _fb4HCalculator.CalculateActivityPattern(ovdValues);

                currentDayFb4HSummaryRecord.CommunicationBar = (int)(actvityPercent * 100);

                // Only the availability flag changes here; no UI notification flag is raised for
                // the communication bar.
                if (false == currentDayFb4HSummaryRecord.IsCommunicationBarAvailable)
                {
                    currentDayFb4HSummaryRecord.IsCommunicationBarAvailable = true;
                }
            }
        }

        /// <summary>
        /// Gets the previous day fb4h calculation details.
        /// </summary>
        /// <param name="currentDate">The current date.</param>
        /// <returns>the previous day fb43h calc record</returns>
        private Fb4HCalculationDetails GetPreviousDayFb4HCalculationDetails(string currentDate)
        {
            // Turns today's key back into a date to build yesterday's key. AddDays handles month
            // and year boundaries, and the result is formatted the same way the current-day key
            // was.
            var CurrentCulture = CultureInfo.CurrentCulture.Name;
            DateTime CurrentDateTime;

            // For Arabic and Thai cultures the current date is taken from the clock instead of being parsed.
            if ((CurrentCulture != null && CurrentCulture.StartsWith("ar-")) ||
                (CurrentCulture != null && CurrentCulture.StartsWith("th-")))
            {
                // Under Arabic and Thai cultures the clock is read again instead of parsing the
                // key. If midnight has passed since the key was taken, the day found here is the
                // one the key names, not the day before it.
                CurrentDateTime = DateTime.Now;
            }
            else
            {
                // Parsed with the invariant culture because the format is digits only; a key that
                // does not match the format throws FormatException, which the day update turns
                // into Failure.
                CurrentDateTime = DateTime.ParseExact(currentDate, DateFormat,
                                                      CultureInfo.InvariantCulture);
            }
            string previousday = CurrentDateTime.AddDays(-1).ToString(DateFormat);
            // retreive previous day data from DB
            return _fb4HDataManager.GetFb4HCalculationDetails(previousday);
        }

        /// <summary>
        /// Gets the previous day fb4h summary.
        /// </summary>
        /// <param name="currentDate">The current date.</param>
        /// <returns>the previous day fb4h summary record</returns>
        private Fb4HSummary GetPreviousDayFb4HSummary(string currentDate)
        {
            // Same date logic as the calculation-details lookup; both must stay the same, or the
            // two previous-day records could come from different days.
            var CurrentCulture = CultureInfo.CurrentCulture.Name;
            DateTime CurrentDateTime;

            // For Arabic and Thai cultures the current date is taken from the clock instead of being parsed.
            if ((CurrentCulture != null && CurrentCulture.StartsWith("ar-")) ||
                (CurrentCulture != null && CurrentCulture.StartsWith("th-")))
            {
                CurrentDateTime = DateTime.Now;
            }
            else
            {
                CurrentDateTime = DateTime.ParseExact(currentDate, DateFormat,
                                                      CultureInfo.InvariantCulture);
            }
            // The previous-day key is formatted with the current culture, matching how the
            // current-day key was produced.
            string previousday = CurrentDateTime.AddDays(-1).ToString(DateFormat);
            // retrieve previous day data from DB
            return _fb4HDataManager.GetFb4HSummary(previousday);
        }

        /// <summary>
        /// Gets the mean index.
        /// </summary>
        /// <returns>the mean index</returns>
        private String GetMeanIndex()
        {
            // Get the current time Index
            int value = TotalMinsOver()/30 + 1;
            // Maps minutes since midnight to one of 48 half-hour slots. Example: 00:00 to 00:29
            // gives Mean1, 14:30 (870) gives 870/30+1 = 30, and 23:59 (1439) gives Mean48.
            return "Mean" + value;
        }

        /// <summary>
        /// Total Mins over
        /// </summary>
        /// <returns>the total Mins over</returns>
        private int TotalMinsOver()
        {
            // Formats the local time with the invariant culture and parses it back, which drops
            // seconds and fractions. Only the hour and minute are used, giving a value from 0 to
            // 1439.
            string format = "MMddyyyy H:mm";
            var currentDateTime = System.DateTime.ParseExact(
                System.DateTime.Now.ToString(format, System.Globalization.CultureInfo.InvariantCulture),
                format,
                System.Globalization.CultureInfo.InvariantCulture);
            var hour = currentDateTime.Hour;
            var minute = currentDateTime.Minute;
            return hour*60 + minute;
        }

        /// <summary>
        /// Updates the mean.
        /// </summary>
        /// <param name="currentMean">The current mean.</param>
        /// <param name="currentMeanIndex">Index of the current mean.</param>
        /// <param name="fb4HSummary">The fb4h summary.</param>
        private void UpdateMean(int currentMean, string currentMeanIndex, ref Fb4HSummary fb4HSummary)
        {
            // Only Mean1 to Mean48 are matched, which is exactly what GetMeanIndex produces; any
            // other string leaves the summary unchanged.
            switch (currentMeanIndex)
            {
                case "Mean1": fb4HSummary.Mean1 = currentMean; break;
                case "Mean2": fb4HSummary.Mean2 = currentMean; break;
                case "Mean3": fb4HSummary.Mean3 = currentMean; break;
                case "Mean4": fb4HSummary.Mean4 = currentMean; break;
                case "Mean5": fb4HSummary.Mean5 = currentMean; break;
                case "Mean6": fb4HSummary.Mean6 = currentMean; break;
                case "Mean7": fb4HSummary.Mean7 = currentMean; break;
                case "Mean8": fb4HSummary.Mean8 = currentMean; break;
                case "Mean9": fb4HSummary.Mean9 = currentMean; break;
                case "Mean10": fb4HSummary.Mean10 = currentMean; break;
                case "Mean11": fb4HSummary.Mean11 = currentMean; break;
                case "Mean12": fb4HSummary.Mean12 = currentMean; break;
                case "Mean13": fb4HSummary.Mean13 = currentMean; break;
                case "Mean14": fb4HSummary.Mean14 = currentMean; break;
                case "Mean15": fb4HSummary.Mean15 = currentMean; break;
                case "Mean16": fb4HSummary.Mean16 = currentMean; break;
                case "Mean17": fb4HSummary.Mean17 = currentMean; break;
                case "Mean18": fb4HSummary.Mean18 = currentMean; break;
                case "Mean19": fb4HSummary.Mean19 = currentMean; break;
                case "Mean20": fb4HSummary.Mean20 = currentMean; break;
                case "Mean21": fb4HSummary.Mean21 = currentMean; break;
                case "Mean22": fb4HSummary.Mean22 = currentMean; break;
                case "Mean23": fb4HSummary.Mean23 = currentMean; break;
                case "Mean24": fb4HSummary.Mean24 = currentMean; break;
                case "Mean25": fb4HSummary.Mean25 = currentMean; break;
                case "Mean26": fb4HSummary.Mean26 = currentMean; break;
                case "Mean27": fb4HSummary.Mean27 = currentMean; break;
                case "Mean28": fb4HSummary.Mean28 = currentMean; break;
                case "Mean29": fb4HSummary.Mean29 = currentMean; break;
                case "Mean30": fb4HSummary.Mean30 = currentMean; break;
                case "Mean31": fb4HSummary.Mean31 = currentMean; break;
                case "Mean32": fb4HSummary.Mean32 = currentMean; break;
                case "Mean33": fb4HSummary.Mean33 = currentMean; break;
                case "Mean34": fb4HSummary.Mean34 = currentMean; break;
                case "Mean35": fb4HSummary.Mean35 = currentMean; break;
                case "Mean36": fb4HSummary.Mean36 = currentMean; break;
                case "Mean37": fb4HSummary.Mean37 = currentMean; break;
                case "Mean38": fb4HSummary.Mean38 = currentMean; break;
                case "Mean39": fb4HSummary.Mean39 = currentMean; break;
                case "Mean40": fb4HSummary.Mean40 = currentMean; break;
                case "Mean41": fb4HSummary.Mean41 = currentMean; break;
                case "Mean42": fb4HSummary.Mean42 = currentMean; break;
                case "Mean43": fb4HSummary.Mean43 = currentMean; break;
                case "Mean44": fb4HSummary.Mean44 = currentMean; break;
                case "Mean45": fb4HSummary.Mean45 = currentMean; break;
                case "Mean46": fb4HSummary.Mean46 = currentMean; break;
                case "Mean47": fb4HSummary.Mean47 = currentMean; break;
                case "Mean48": fb4HSummary.Mean48 = currentMean; break;
            }
        }

        /// <summary>
        /// Gets the ear side.
        /// </summary>
        /// <param name="hiId">The hi identifier.</param>
        /// <returns>The ear side</returns>
        private EnumEarSide GetEarSide(string hiId)
        {
            // The configuration manager is resolved again on each call from a child scope, and the
            // field is overwritten every time.
            using (var childContainer = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                _configurationManager = childContainer.Resolve<IFoundationConfigurationManager>();
            }

            // Left is checked first, so an id equal to both configured addresses counts as LEFT;
            // an id matching neither gives UNDEFINED.
            if (hiId.Equals(_configurationManager.RfAddressLeft))
            {
                return EnumEarSide.LEFT;
            }
            if (hiId.Equals(_configurationManager.RfAddressRight))
            {
                return EnumEarSide.RIGHT;
            }
            return EnumEarSide.UNDEFINED;
        }

        #endregion
    }
}
