/*
 * Extension helpers that convert hearing-direction states to and from SDK feature values, and find
 * the start of the week containing a date.
 */
using System;
using SdkManager;

namespace Telriria.ViewModels
{
    internal static class FeatureUtils
    {
        /// <summary>
        /// Narrow, medium and wide map one to one; any other feature value, including adaptive
        /// beamforming, becomes Auto.
        /// </summary>
        public static HearingDirectionState ToHearingDirectionState(this FeatureValue value)
        {
            return value switch
            {
                FeatureValue.DIRECTION_NARROW => HearingDirectionState.Narrow,
                FeatureValue.DIRECTION_MEDIUM => HearingDirectionState.Medium,
                FeatureValue.DIRECTION_WIDE => HearingDirectionState.Wide,
                _ => HearingDirectionState.Auto,
            };
        }
        /// <summary>
        /// The reverse mapping, where Auto and any other state become adaptive beamforming, so Auto
        /// survives a round trip through both methods.
        /// </summary>
        public static FeatureValue ToFeatureValue(this HearingDirectionState value)
        {
            return value switch
            {
                HearingDirectionState.Narrow => FeatureValue.DIRECTION_NARROW,
                HearingDirectionState.Medium => FeatureValue.DIRECTION_MEDIUM,
                HearingDirectionState.Wide => FeatureValue.DIRECTION_WIDE,
                _ => FeatureValue.DIRECTION_ADAPTIVE_BEAMFORMING,
            };
        }
    }

    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // For a Wednesday with a Monday start, diff is 2, so the result is that Monday at
            // midnight; a Sunday gives -1, which becomes 6 days back.
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0) { diff += 7; }
            return dt.AddDays(-1 * diff).Date;
        }
    }
}
