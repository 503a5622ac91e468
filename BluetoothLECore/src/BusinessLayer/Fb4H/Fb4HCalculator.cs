/*
 * Computes summary figures from per-epoch sound levels and per-situation minute counts: median,
 * maximum and recent-average levels, a low/moderate/high loudness split whose integer percentages
 * are topped up to 100, an energy-averaged noise level, a listening-effort level, a usage time and
 * a 0 to 1 activity score. Apart from the fixed loudness thresholds the class holds no state, so
 * its methods can be called in any order. CalculateListeningEffort combines CalculateNoiseLevel
 * and CalculateListeningSituationPercentage, then maps the result with
 * ConvertLeValueToLeLevelEnum. CalculateActivityPattern runs four private steps in sequence and
 * reuses CalculateMedian as a three-point moving median.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Core.BusinessLayer.Logger;
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    /// <summary>
    /// Implements all FB4H calculation algorithm. 
    /// </summary>
    public class Fb4HCalculator
    {
        #region Constants

        /// <summary>
        /// Logging Tag
        /// </summary>
        private const string LogTag = "Fb4HCalculator";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Fb4HCalculator()
        {

        }

        #endregion

        #region Loudness thresholds

        /// <summary>
        /// Loudness Low Starting Value
        /// </summary>
        public float LoudnessLowStart
        {
            get
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// Loudness Low Ending Value
        /// </summary>
        public float LoudnessLowEnd
        {
            // Low ends at 55 and Moderate starts at 55. CalculateSoundLevelDistribution tests Low
            // first with an inclusive upper bound, so a level of exactly 55 counts as Low.
            get
            {
                return 55.0f;
            }
        }

        /// <summary>
        /// Loudness Moderate Starting Value
        /// </summary>
        public float LoudnessModerateStart
        {
            get
            {
                return 55.0f;
            }
        }

        /// <summary>
        /// Loudness Moderate Ending Value
        /// </summary>
        public float LoudnessModerateEnd
        {
            get
            {
                return 75.0f;
            }
        }

        /// <summary>
        /// Loudness High Starting Value
        /// </summary>
        public float LoudnessHighStart
        {
            // High starts at 75, where Moderate ends, and 75 itself counts as Moderate.
            // CalculateSoundLevelDistribution counts every value above 75 as High without
            // comparing it to LoudnessHighEnd.
            get
            {
                return 75.0f;
            }
        }

        /// <summary>
        /// Loudness High Ending Value
        /// </summary>
        public float LoudnessHighEnd
        {
            get
            {
                return 127.5f;
            }
        }

        #endregion

        #region CalculateMedianLevel

        /// <summary>
        /// Calculates Median with the sorted mean sound levels
        /// </summary>
        /// <returns>Returns median</returns>
        public int CalculateMedian(List<int> meanValues)
        {
            // Returns 0 for an empty list. For an even count the two middle values are averaged
            // with integer division, which truncates: sorted {40, 50, 55, 61} gives (50 + 55) / 2
            // = 52.
            int median = 0;

            //// Median is used as average db.
            var unSortedArray = meanValues.ToArray();
            // The sort works on the array copy from ToArray, so the caller's list keeps its order.
            Array.Sort(unSortedArray);
            var unSortedLength = unSortedArray.Length;

            if (unSortedLength != 0)
            {
                if (unSortedLength % 2 == 0)
                {
                    int midValue = unSortedArray[unSortedLength / 2];
                    int midValueLeft = unSortedArray[unSortedLength / 2 - 1];
                    median = (midValue + midValueLeft) / 2;
                }
                else
                {
                    // For an odd count the middle element is taken directly: {40, 50, 61} gives
                    // index 1, value 50.
                    median = unSortedArray[unSortedLength / 2];
                }
            }

            return median;
        }
        #endregion

        #region CalculateMaximum

        /// <summary>
        /// Calculates Maximum with the given max sound levels
        /// </summary>
        /// <returns>Returns Maximum value</returns>
        public int CalculateMaximumDb(List<int> maxValues)
        {
            // The running maximum starts at 0, so an empty list, or one holding only negative
            // values such as {-3, -1}, returns 0.
            int maxDb = 0;

            for (int i = 0; i < maxValues.Count; i++)
            {
                if (maxDb < maxValues[i])
                {
                    maxDb = maxValues[i];
                }
            }

            return maxDb;
        }
        #endregion

        #region CalculateAverageDb

        /// <summary>
        /// The average level is the median of the mean levels, not their arithmetic mean, so one
        /// very loud or very quiet epoch barely moves it.
        /// </summary>
        public int CalculateAverageDb(List<int> allMeanLevels)
        {
            return CalculateMedian(allMeanLevels);
        }

        #endregion

        #region CalculateAverageDb_EMA

        /// <summary>
        /// Despite the name this is a plain unweighted mean of at most the last five values,
        /// truncated to int. {50, 52, 54, 56, 58, 60} keeps 52..60, and 280 / 5 gives 56. On an
        /// empty list, Average throws InvalidOperationException.
        /// </summary>
        public int CalculateAverageDbEma(List<int> allMeanLevels)
        {
            var meanValuesArray = allMeanLevels.ToArray();

            if (meanValuesArray.Length > 5)
            {
                // Skip(Length - 5) drops the oldest entries so that only the five most recent
                // remain.
                meanValuesArray = meanValuesArray.Skip(meanValuesArray.Length - 5).ToArray();
            }

            return (int)meanValuesArray.Average();
        }
        #endregion

        #region CalculateSoundLevelDistribution

        /// <summary>
        /// Calculates Low,High,Moderate sound percentage values
        /// </summary>
        /// <param name="lowPercentage"></param>
        /// <param name="moderatePercentage"></param>
        /// <param name="highPercentage"></param>
        public void CalculateSoundLevelDistribution(List<int> allMeanLevels, out int lowPercentage, out int moderatePercentage, out int highPercentage)
        {
            // get the length of the list
            double totalEpochs = allMeanLevels.Count;

            // initialize values
            int low = 0;
            int moderate = 0;
            int high = 0;

            // for each item in the list
            foreach (var spl in allMeanLevels)
            {
                // Bands are tested in order: 0 to 55 inclusive is low, above 55 up to 75 is
                // moderate, and above 75 is high. Negative values match no band but still count in
                // totalEpochs.
                if (spl >= LoudnessLowStart && spl <= LoudnessLowEnd)
                {
                    low++;
                }
                else if (spl > LoudnessModerateStart && spl <= LoudnessModerateEnd)
                {
                    moderate++;
                }
                else if (spl > LoudnessHighStart)
                {
                    high++;
                }
            }

            // These one-decimal percentages keep the fractions that the truncated integer
            // percentages below drop. Those fractions later decide which bands receive the missing
            // points.
            var actualLow = Math.Round(low / totalEpochs * 100, 1);
            var actualModerate = Math.Round(moderate / totalEpochs * 100, 1);
            var actualHigh = Math.Round(high / totalEpochs * 100, 1);

            // The int cast truncates, so the three values can sum to less than 100. With 2 low and
            // 1 high of 3 epochs this gives 66, 0 and 33, which sums to 99.
            lowPercentage = (int)((low / totalEpochs) * 100);
            moderatePercentage = (int)((moderate / totalEpochs) * 100);
            highPercentage = (int)((high / totalEpochs) * 100);

            var sum = lowPercentage + moderatePercentage + highPercentage;

            if (100 != sum)
            {
                // This is each band's fractional remainder. In the example, 66.7 gives 0.7, 0.0
                // gives 0 and 33.3 gives 0.3.
                var rLow = Math.Round(actualLow - Math.Truncate(actualLow), 1);
                var rModerate = Math.Round(actualModerate - Math.Truncate(actualModerate), 1);
                var rHigh = Math.Round(actualHigh - Math.Truncate(actualHigh), 1);

                var percentageArray = new List<KeyValuePair<string, double>>();

                percentageArray.Add(new KeyValuePair<string, double>("low", rLow));
                percentageArray.Add(new KeyValuePair<string, double>("moderate", rModerate));
                percentageArray.Add(new KeyValuePair<string, double>("high", rHigh));

                // Largest remainder first. OrderByDescending is a stable sort, so tied remainders
                // keep the low, moderate, high order.
                var sortedPercentageArray = percentageArray.OrderByDescending(x => x.Value).ToList();

                // rSum is the number of missing points, and each one goes to the next band in
                // remainder order. In the example rSum is 1 and low has the largest remainder, so
                // the result becomes 67, 0 and 33.
                var rSum = 100 - sum;

                for (int i = 0; i < rSum; i++)
                {
                    if ("low" == sortedPercentageArray[i].Key)
                    {
                        lowPercentage += 1;
                    }
                    else if ("moderate" == sortedPercentageArray[i].Key)
                    {
                        moderatePercentage += 1;
                    }
                    else
                    {
                        highPercentage += 1;
                    }
                }
            }
        }
        #endregion

        #region CalculateListeningEffort

        public EnumListeningEffortLevel CalculateListeningEffort(List<float> allNoiseLevels, Fb4HCalculationDetails fb4HCalcRecord)
        {
            // Default Settings
            double mCar = 0.0;
            // Weights of the linear sum. mCar, mFancan and mMusic are 0, so the car, noise-minute
            // and music shares do not change the result. The nonzero weights add up to 1.2, so 5
            // times the weighted sum lies between 0 and 6.
            double mFancan = 0.0;
            double mQuiet = 0.25;
            double mSpeechInNoise = 0.5;
            double mSpeechInQuiet = 0.15;
            double mMusic = 0.0;
            double mNoise = 0.3;

            // Each contributor is mapped linearly from [min, min + range] onto [0, 1] and clamped.
            // noiseMin and noiseRange scale the noise level in dB, while noiseLvlMin and
            // noiseLvlRange scale the noise-minute percentage; mNoise weights the dB level and
            // mFancan weights the noise minutes.
            double noiseMin = 60.0;
            double carMin = 0.0;
            double spInNoiseMin = 0.0;
            double spInQuietMin = 10.0;
            double noiseLvlMin = 10.0;
            double musicMin = 10.0;
            double quietMin = 15.0;

            double noiseRange = 15.0;
            double carRange = 20.0;
            double spInNoiseRange = 15.0;
            double spInQuietRange = 25.0;
            double noiseLvlRange = 20.0;
            double musicRange = 40.0;
            double quietRange = 45.0;

            // This is an energy average, so loud epochs dominate it. An empty list yields NaN,
            // which carries through the sum and ends as Level1 because ConvertLeValueToLeLevelEnum
            // has no band that matches NaN.
            var noiseLevel = CalculateNoiseLevel(allNoiseLevels);

            double carMinutesPerc;
            double quietMinutesPerc;
            double spInNoiseMinutesPerc;
            double spInQuietMinutesPerc;
            double musicMinutesPerc;
            double noiseMinutesPerc;

            // If windless minutes available, use for calculation, otherwise use windnoise minutes
            if (fb4HCalcRecord.WindlessMinutes > 0)
            {
                // Calculate percentages of each listening situation WITH windless
                carMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindlessCarMinutes, fb4HCalcRecord.WindlessMinutes);
                quietMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindlessQuietMinutes, fb4HCalcRecord.WindlessMinutes);
                spInNoiseMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindlessSpeechInNoiseMinutes, fb4HCalcRecord.WindlessMinutes);
                spInQuietMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindlessSpeechInQuietMinutes, fb4HCalcRecord.WindlessMinutes);
                musicMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindlessMusicMinutes, fb4HCalcRecord.WindlessMinutes);
                noiseMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindlessNoiseMinutes, fb4HCalcRecord.WindlessMinutes);
            }
            else
            {
                // Calculate percentages of each listening situation WITHOUT windless
                carMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindnoiseCarMinutes, fb4HCalcRecord.WindnoiseMinutes);
                // The windnoise counts are used only when there are no windless minutes. The
                // windless counts take priority whenever WindlessMinutes is positive.
                quietMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindnoiseQuietMinutes, fb4HCalcRecord.WindnoiseMinutes);
                spInNoiseMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindnoiseSpeechInNoiseMinutes, fb4HCalcRecord.WindnoiseMinutes);
                spInQuietMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindnoiseSpeechInQuietMinutes, fb4HCalcRecord.WindnoiseMinutes);
                musicMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindnoiseMusicMinutes, fb4HCalcRecord.WindnoiseMinutes);
                noiseMinutesPerc = CalculateListeningSituationPercentage(fb4HCalcRecord.WindnoiseNoiseMinutes, fb4HCalcRecord.WindnoiseMinutes);
            }

            // Calculate normalized values of each contributor
            double lelvlLow = Math.Min(Math.Max((noiseLevel - noiseMin) / noiseRange, 0.0), 1.0);
            // The clamp caps each share. For example, carMinutesPerc 30 gives (30 - 0) / 20 = 1.5,
            // which is clamped to 1.
            double carLow = Math.Min(Math.Max((carMinutesPerc - carMin) / carRange, 0.0), 1.0);
            double spInNoiseLow = Math.Min(Math.Max((spInNoiseMinutesPerc - spInNoiseMin) / spInNoiseRange, 0.0), 1.0);
            double spInQuietLow = Math.Min(Math.Max((spInQuietMinutesPerc - spInQuietMin) / spInQuietRange, 0.0), 1.0);
            double noiseLow = Math.Min(Math.Max((noiseMinutesPerc - noiseLvlMin) / noiseLvlRange, 0.0), 1.0);
            double musicLow = Math.Min(Math.Max((musicMinutesPerc - musicMin) / musicRange, 0.0), 1.0);
            // Quiet is inverted, so more quiet time lowers the effort. A share of 15% or less
            // gives 1, 60% or more gives 0, and 37.5% gives 1 - 0.5 = 0.5.
            double quietLow = 1.0 - Math.Min(Math.Max((quietMinutesPerc - quietMin) / quietRange, 0.0), 1.0);

            // Calculate total values of each linear sum contributors
            double noiseLvlTot = mNoise * lelvlLow;
            // Worked case: a noise level of 67.5 dB gives lelvlLow 0.5 and noiseLvlTot 0.15.
            // Speech-in-noise at 15% gives 1 × 0.5 = 0.5, quiet at 15% gives 0.25, and all other
            // terms are 0. The sum is 0.9, the effort is 4.5, and the level is Level5.
            double carTot = mCar * carLow;
            double spInNoiseTot = mSpeechInNoise * spInNoiseLow;
            double spInQuietTot = mSpeechInQuiet * spInQuietLow;
            double noiseTot = mFancan * noiseLow;
            double musicTot = mMusic * musicLow;
            double quietTot = mQuiet * quietLow;

            // Calculate Listening Effort
            var listeningEffort = 5 * (noiseLvlTot + carTot + spInNoiseTot + spInQuietTot + noiseTot + musicTot + quietTot);

            Log.Message(string.Format("{0} Listening effort value : {1}", LogTag, listeningEffort));

            var listeningEffortLevel = ConvertLeValueToLeLevelEnum((float)listeningEffort);

            Log.Message(string.Format("{0} Listening effort level : {1}", LogTag, listeningEffortLevel));

            return listeningEffortLevel;
        }
        #endregion

        #region ConvertLeValueToLeLevelEnum
        public EnumListeningEffortLevel ConvertLeValueToLeLevelEnum(float listeningEffort)
        {
            // Level1 is the starting value, so a negative or NaN effort, which matches no band,
            // stays Level1. Upper bounds are inclusive: exactly 2.0 is Level2 and 2.01 is Level3.
            EnumListeningEffortLevel listeningEffortLevel = EnumListeningEffortLevel.Level1;

            if (listeningEffort >= 0.0f && listeningEffort <= 1.0f)
            {
                listeningEffortLevel = EnumListeningEffortLevel.Level1;
            }
            else if (listeningEffort > 1.0f && listeningEffort <= 2.0f)
            {
                listeningEffortLevel = EnumListeningEffortLevel.Level2;
            }
            else if (listeningEffort > 2.0f && listeningEffort <= 3.0f)
            {
                listeningEffortLevel = EnumListeningEffortLevel.Level3;
            }
            else if (listeningEffort > 3.0f && listeningEffort <= 4.0f)
            {
                listeningEffortLevel = EnumListeningEffortLevel.Level4;
            }
            else if (listeningEffort > 4.0f && listeningEffort <= 5.0f)
            {
                listeningEffortLevel = EnumListeningEffortLevel.Level5;
            }
            else if (listeningEffort > 5.0f)
            {
                listeningEffortLevel = EnumListeningEffortLevel.Level6;
            }

            return listeningEffortLevel;
        }
        #endregion

        #region CalculateListeningSituationPercentage
        /// <summary>
        /// The count is divided by 15 before it is divided by the minutes, then turned into a
        /// percent. 450 over 60 minutes gives 30 / 60 × 100 = 50. A numberOfMinutes of 0 makes the
        /// double division yield infinity or NaN rather than throwing.
        /// </summary>
        public double CalculateListeningSituationPercentage(int sumOfClassValues, int numberOfMinutes)
        {
            return (sumOfClassValues / 15.0) / numberOfMinutes * 100.0;
        }
        #endregion

        #region CalculateNoiseLevel
        /// <summary>
        /// Each dB value is converted to 10^(v/10), the powers are averaged, and the mean is
        /// converted back with 10·log10. Values of 0 or below contribute 1, the same as 0 dB. For
        /// example, {60, 70} gives 10·log10((1e6 + 1e7) / 2) ≈ 67.4, which is above the arithmetic
        /// mean of 65. An empty list divides by zero and returns NaN.
        /// </summary>
        public double CalculateNoiseLevel(List<float> allNoiseLevels)
        {
            // get the count of the list
            var totalEpochs = allNoiseLevels.Count;
            var sum = (double)0;

            // for each sound value
            foreach (var curValue in allNoiseLevels)
            {
                // calculate the ex value
                if (curValue > 0)
                {
                    sum += (Math.Pow(10, curValue / 10));
                }
                else
                {
                    sum += 1;
                }
            }

            return 10 * Math.Log10(sum / totalEpochs);
        }
        #endregion

        #region CalculateUsageTime

        /// <summary>
        /// Calculates usage time from timer values
        /// </summary>
        /// <param name="fbRecord">Record holding the first and last known op timers and the previous and next day op timer gaps</param>
        /// <returns>Usage time in minutes</returns>
        public int CalculateUsageTime(Fb4HCalculationDetails fbRecord)
        {
            // This is the span between the last and first op timer, plus 15, plus both
            // day-boundary gaps. With first 100, last 400 and gaps 0 and 20, the result is 300 +
            // 15 + 0 + 20 = 335.
            return fbRecord.LastKnownOpTimer - fbRecord.FirstKnownOpTimer + 15 + fbRecord.PreviousDayOpTimerGap + fbRecord.NextDayOpTimerGap;
        }
        #endregion

        #region activity_pattern

        /// <summary>
        /// Chain: five-value block sums scaled by 1/10, a three-point moving median, a 0/1 activity
        /// flag per median repeated five times, the mean of the flags, and a scaling under which a
        /// mean of 0.5 or more becomes 1. A null or empty list, or any exception along the chain,
        /// returns 0.
        /// </summary>
        public double CalculateActivityPattern(List<int> data)
        {
            try
            {
                if (null != data && data.Count > 0)
                {
                    var data_sum = GetDataSumVector((data));
                    var data_sum_median = GetDataSumMedianVector(data_sum);
                    var eval_data = GetEvalData(data_sum_median);

                    var ND = GetCommunicationData(eval_data);
                    var commBar = CalculateCommunicationBar(ND);

                    Log.Message(string.Format("{0} CommBar : {1}", LogTag, commBar));

                    return commBar;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the fraction of ones among the flags. With 1 to 4 input values there are no full
        /// blocks and eval_data is empty, so 0 / 0.0 gives NaN instead of throwing, and the NaN
        /// passes through CalculateCommunicationBar.
        /// </summary>
        private double GetCommunicationData(List<int> eval_data)
        {
            var ND = (double)eval_data.Count;
            return eval_data.Sum() / ND;
        }

        /// <summary>
        /// Each median becomes five identical flags, 1 if it is positive and 0 otherwise. The
        /// repetition leaves the mean of the flags unchanged.
        /// </summary>
        private List<int> GetEvalData(List<int> data_sum_median)
        {
            var eval_data = new List<int>();

            for (int i = 0; i < data_sum_median.Count; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (data_sum_median[i] > 0)
                    {
                        eval_data.Add(1);
                    }
                    else
                    {
                        eval_data.Add(0);
                    }
                }
            }

            return eval_data;
        }

        /// <summary>
        /// The first two positions have no full window and are set to 0, so they always count as
        /// inactive. From index 2 on, each entry is the median of the current sum and the two
        /// before it. Sums {0, 3, 1, 0, 2} give {0, 0, 1, 1, 1}.
        /// </summary>
        private List<int> GetDataSumMedianVector(List<int> data_sum)
        {
            var data_sum_median = new List<int>();

            if (null != data_sum && data_sum.Count > 0)
            {
                data_sum_median.Add(0);
                data_sum_median.Add(0);

                for (int i = 2; i < data_sum.Count; i++)
                {
                    var data = new List<int>();

                    data.Add(data_sum[i - 2]);
                    data.Add(data_sum[i - 1]);
                    data.Add(data_sum[i]);

                    data_sum_median.Add(CalculateMedian(data));

                }
            }
            
            return data_sum_median;
        }

        /// <summary>
        /// Sums consecutive blocks of five values, divides each sum by 10 and rounds halves away
        /// from zero. Values left over after the last full block are ignored. For example, {1, 1,
        /// 1, 1, 1} gives 0.5, which rounds to 1, and {1, 1, 0, 0, 0} gives 0.2, which rounds to 0.
        /// </summary>
        private List<int> GetDataSumVector(List<int> ovdData)
        {
            var ovdData_sum_list = new List<int>();

            var n = ovdData.Count / 5;
            for (int i = 1; i <= n; i++)
            {
                var first = (i - 1) * 5;
                var last = 5 * i;
                var datasum = 0;

                for (int j = first; j < last; j++)
                {
                    datasum += ovdData[j];
                }

                double div = (double)datasum / 10;
                int ovdData_sum = (int)Math.Round(div, MidpointRounding.AwayFromZero);

                ovdData_sum_list.Add(ovdData_sum);
            }
            

            return ovdData_sum_list;
        }

        /// <summary>
        /// Maps N linearly so that 0 gives 0 and 0.5 or more gives 1. For example, N = 0.3 gives
        /// 0.6, and any negative N is clamped to 0.
        /// </summary>
        private double CalculateCommunicationBar(double N)
        {
            return Math.Min(Math.Max((N - (0.0)) / (0.5), 0.0), 1.0);
        }

        #endregion

    }
}
