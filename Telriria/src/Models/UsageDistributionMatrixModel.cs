/*
 * JSON-mapped usage distribution: separate left and right entries, each with a distribution id and
 * seven weekday entries. Each weekday holds 24 hourly usage weights keyed "00" to "23". Explicit
 * implementations of the UsageStatistics.Models interfaces return these same objects, so readers
 * of the interfaces see exactly what was deserialized, including nulls for days or hours missing
 * from the JSON.
 */
using System;
using Newtonsoft.Json;
using UsageStatistics.Models;

namespace Telriria.Models
{
    /// <summary>
    /// The two sides are independent, and either one stays null when its key is absent from the
    /// JSON.
    /// </summary>
    [Serializable]
    public class UsageDistributionMatrixModel
    {
        [JsonProperty("leftHADistribution")]
        public DistributionModel LeftHADistribution { get; set; }
        [JsonProperty("rightHADistribution")]
        public DistributionModel RightHADistribution { get; set; }
    }

    /// <summary>
    /// The seven public day properties carry the JSON names, while the IDistribution members below
    /// only forward to them.
    /// </summary>
    [Serializable]
    public class DistributionModel : IDistribution
    {
        /// <summary>
        /// This is a plain string copied from JSON; nothing here checks or parses it.
        /// </summary>
        [JsonProperty("distributionId")]
        public string DistributionId { get; set; }

        [JsonProperty("monday")]
        public DailyUsageModel Monday { get; set; }

        [JsonProperty("tuesday")]
        public DailyUsageModel Tuesday { get; set; }

        [JsonProperty("wednesday")]
        public DailyUsageModel Wednesday { get; set; }

        [JsonProperty("thursday")]
        public DailyUsageModel Thursday { get; set; }

        [JsonProperty("friday")]
        public DailyUsageModel Friday { get; set; }

        [JsonProperty("saturday")]
        public DailyUsageModel Saturday { get; set; }

        [JsonProperty("sunday")]
        public DailyUsageModel Sunday { get; set; }

        /// <summary>
        /// Each interface getter returns the concrete DailyUsageModel typed as IDailyUsage, with no
        /// copy or conversion.
        /// </summary>
        IDailyUsage IDistribution.Monday
        {
            get => Monday;
        }
        IDailyUsage IDistribution.Tuesday
        {
            get => Tuesday;
        }
        IDailyUsage IDistribution.Wednesday
        {
            get => Wednesday;
        }
        IDailyUsage IDistribution.Thursday
        {
            get => Thursday;
        }
        IDailyUsage IDistribution.Friday
        {
            get => Friday;
        }
        IDailyUsage IDistribution.Saturday
        {
            get => Saturday;
        }
        IDailyUsage IDistribution.Sunday
        {
            get => Sunday;
        }
    }

    /// <summary>
    /// A day is 24 hourly properties whose JSON keys are zero-padded hour numbers. For example,
    /// "07" fills Hour07.
    /// </summary>
    [Serializable]
    public class DailyUsageModel : IDailyUsage
    {
        /// <summary>
        /// Hours run from 00 to 23, and a key missing from the JSON leaves that hour null.
        /// </summary>
        [JsonProperty("00")]
        public UsageWeight Hour00 { get; set; }

        [JsonProperty("01")]
        public UsageWeight Hour01 { get; set; }

        [JsonProperty("02")]
        public UsageWeight Hour02 { get; set; }

        [JsonProperty("03")]
        public UsageWeight Hour03 { get; set; }

        [JsonProperty("04")]
        public UsageWeight Hour04 { get; set; }

        [JsonProperty("05")]
        public UsageWeight Hour05 { get; set; }

        [JsonProperty("06")]
        public UsageWeight Hour06 { get; set; }

        [JsonProperty("07")]
        public UsageWeight Hour07 { get; set; }

        [JsonProperty("08")]
        public UsageWeight Hour08 { get; set; }

        [JsonProperty("09")]
        public UsageWeight Hour09 { get; set; }

        [JsonProperty("10")]
        public UsageWeight Hour10 { get; set; }

        [JsonProperty("11")]
        public UsageWeight Hour11 { get; set; }

        [JsonProperty("12")]
        public UsageWeight Hour12 { get; set; }

        [JsonProperty("13")]
        public UsageWeight Hour13 { get; set; }

        [JsonProperty("14")]
        public UsageWeight Hour14 { get; set; }

        [JsonProperty("15")]
        public UsageWeight Hour15 { get; set; }

        [JsonProperty("16")]
        public UsageWeight Hour16 { get; set; }

        [JsonProperty("17")]
        public UsageWeight Hour17 { get; set; }

        [JsonProperty("18")]
        public UsageWeight Hour18 { get; set; }

        [JsonProperty("19")]
        public UsageWeight Hour19 { get; set; }

        [JsonProperty("20")]
        public UsageWeight Hour20 { get; set; }

        [JsonProperty("21")]
        public UsageWeight Hour21 { get; set; }

        [JsonProperty("22")]
        public UsageWeight Hour22 { get; set; }

        [JsonProperty("23")]
        public UsageWeight Hour23 { get; set; }
        /// <summary>
        /// The IDailyUsage hour members forward one to one to the properties of the same hour.
        /// </summary>
        IUsageWeight IDailyUsage.Hour00
        {
            get => Hour00;
        }
        IUsageWeight IDailyUsage.Hour01
        {
            get => Hour01;
        }
        IUsageWeight IDailyUsage.Hour02
        {
            get => Hour02;
        }
        IUsageWeight IDailyUsage.Hour03
        {
            get => Hour03;
        }
        IUsageWeight IDailyUsage.Hour04
        {
            get => Hour04;
        }
        IUsageWeight IDailyUsage.Hour05
        {
            get => Hour05;
        }
        IUsageWeight IDailyUsage.Hour06
        {
            get => Hour06;
        }
        IUsageWeight IDailyUsage.Hour07
        {
            get => Hour07;
        }
        IUsageWeight IDailyUsage.Hour08
        {
            get => Hour08;
        }
        IUsageWeight IDailyUsage.Hour09
        {
            get => Hour09;
        }
        IUsageWeight IDailyUsage.Hour10
        {
            get => Hour10;
        }
        IUsageWeight IDailyUsage.Hour11
        {
            get => Hour11;
        }
        IUsageWeight IDailyUsage.Hour12
        {
            get => Hour12;
        }
        IUsageWeight IDailyUsage.Hour13
        {
            get => Hour13;
        }
        IUsageWeight IDailyUsage.Hour14
        {
            get => Hour14;
        }
        IUsageWeight IDailyUsage.Hour15
        {
            get => Hour15;
        }
        IUsageWeight IDailyUsage.Hour16
        {
            get => Hour16;
        }
        IUsageWeight IDailyUsage.Hour17
        {
            get => Hour17;
        }
        IUsageWeight IDailyUsage.Hour18
        {
            get => Hour18;
        }
        IUsageWeight IDailyUsage.Hour19
        {
            get => Hour19;
        }
        IUsageWeight IDailyUsage.Hour20
        {
            get => Hour20;
        }
        IUsageWeight IDailyUsage.Hour21
        {
            get => Hour21;
        }
        IUsageWeight IDailyUsage.Hour22
        {
            get => Hour22;
        }
        /// <summary>
        /// This is the last of the 24 forwards; Hour23 is returned as IUsageWeight unchanged.
        /// </summary>
        IUsageWeight IDailyUsage.Hour23
        {
            get => Hour23;
        }
    }

    /// <summary>
    /// This wraps one number read from the JSON key "usageWeight".
    /// </summary>
    [Serializable]
    public class UsageWeight : IUsageWeight
    {
        [JsonProperty("usageWeight")]
        public double Weight { get; set; }
        /// <summary>
        /// The double is converted to decimal on each read, so 0.25 becomes 0.25m. NaN, infinity or
        /// a magnitude beyond the decimal range makes the cast throw OverflowException.
        /// </summary>
        decimal IUsageWeight.Weight { get => (decimal)Weight; }

    }
}
