using Newtonsoft.Json;
using System;

namespace Model
{
    /// <summary>
    /// Provides phase and accurate time and progress related FU information
    /// </summary>
    public struct FirmwareUpdateProgress
    {
        #region Public Properties

        /// <summary>
        /// The current FW update phase
        /// </summary>
        [JsonProperty]
        public FirmwareUpdateManagerFirmwareUpdatePhase Phase { get; set; }

        /// <summary>
        /// A value between 0.0 and 1.0 if the Phase is Preparing, Writing, Completing or Rebooting. And equal to 0.0 in all other Phases
        /// </summary>
        [JsonProperty]
        public double PercentageCompleted { get; set; }

        /// <summary>
        /// The approximate estimated time (in seconds) until the Firmware Update is fully completed. If not in the first phase, or in the last phase (sending or completing) this number will decrease as the time goes on
        /// </summary>
        [JsonProperty]
        public int EstimatedTimeToComplete { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Values are stored as given, with no range checks. Clamping to 0..1 and to zero or more
        /// seconds happens in the helper's UpdateProgress.
        /// </summary>
        public FirmwareUpdateProgress(FirmwareUpdateManagerFirmwareUpdatePhase phase, double percentageCompleted, int estimatedTimeToComplete)
        {
            // Initialize properties
            Phase = phase;
            PercentageCompleted = percentageCompleted;
            EstimatedTimeToComplete = estimatedTimeToComplete;
        }
        #endregion

        #region Object Overrides
        /// <summary>
        /// The percentage is truncated to a whole percent, so 0.999 prints as 99%.
        /// </summary>
        public override string ToString()
        {
            // Return formatted string
            return $"(Phase={Phase}, PercentageCompleted={(int)(100 * PercentageCompleted)}%, EstimatedTimeToComplete={EstimatedTimeToComplete}s)";
        }

        /// <summary>
        /// Determines whether two object instances are equal
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(FirmwareUpdateProgress other)
        {
            // Delegates to the == operator, so both Equals overloads agree with it.
            return this == other;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="T:System.Object"/>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return obj is FirmwareUpdateProgress && this == (FirmwareUpdateProgress)obj;
        }


        /// <summary>
        /// Compares two object instances for equality
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator ==(FirmwareUpdateProgress x, FirmwareUpdateProgress y)
        {
            // Percentages count as equal only when they differ by less than float.Epsilon, which
            // in practice means identical values. The helper's change notification relies on this
            // comparison.
            return x.Phase == y.Phase && Math.Abs(x.PercentageCompleted - y.PercentageCompleted) < float.Epsilon &&
                    x.EstimatedTimeToComplete == y.EstimatedTimeToComplete;
        }


        /// <summary>
        /// Compares two object instances for inequality
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator !=(FirmwareUpdateProgress x, FirmwareUpdateProgress y)
        {
            return !(x == y);
        }


        /// <summary>
        /// Serves as a hash function for a particular type
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same three fields the equality operator compares.
            return new Tuple<FirmwareUpdateManagerFirmwareUpdatePhase, double, int>(this.Phase, this.PercentageCompleted, this.EstimatedTimeToComplete).GetHashCode();
        }
        #endregion
    }
}
