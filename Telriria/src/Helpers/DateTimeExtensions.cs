/*
 * Tests whether a time lies in a half-open range: the start counts, the end does not.
 */
using System;
using SdkManager;

namespace Telriria.Helpers
{
    public static class DateTimeExtensions
    {
        public static bool IsInRange(this DateTime dateToCheck, DateTime startDate, DateTime endDate)
        {
            return dateToCheck >= startDate && dateToCheck < endDate;
        }
    }
}
