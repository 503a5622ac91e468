/*
 * Turns an instrument's last-fitted id into a fitting date by taking its timestamp part and
 * counting that many seconds from the Unix epoch.
 */
using System;

namespace Dranoza.Sdk
{
    internal static partial class TimeExtensions
    {
        static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        internal static DateTime ExtractFittingDate(this Model.IHearingInstrument instrument)
        {
            // A null instrument yields the default DateTime instead of throwing.
            if (instrument == null) 
                return new DateTime();

            var lastFittingId = instrument.LastFittedId;
            var timestamp = LastFittedIDUtility.ExtractTimestampFromLastFittedID(lastFittingId);
            // .DateTime drops the zero offset and returns a value of unspecified kind.
            return FromUniversalTime(timestamp).DateTime;
        }

        /// <summary>
        /// Seconds since the Unix epoch, as a UTC offset date.
        /// </summary>
        static DateTimeOffset FromUniversalTime(uint seconds) => new DateTimeOffset(epoch.AddSeconds(seconds));
    }
}
