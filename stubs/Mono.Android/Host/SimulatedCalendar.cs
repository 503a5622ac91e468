// Part of the Android stand-in, not of Android: the phone's calendar app and its events. An insert
// intent for an event opens it; the user saves the event (it is stored under the id the intent
// carries) or leaves without saving, as the host says (HostEnvironment.UserAccepts).
using System.Collections.Generic;
using Android.Content;

namespace Android.Host
{
    public static class SimulatedCalendar
    {
        /// <summary>The ids of the events the calendar holds.</summary>
        public static IList<long> EventIds { get; } = new List<long>();

        /// <summary>Whether the calendar app takes the intent (an event to insert); it answers the caller with Ok when saved.</summary>
        internal static bool Handles(Intent intent, out Android.App.Result result)
        {
            result = Android.App.Result.Canceled;
            if (intent.Action != Intent.ActionInsert || intent.Type != "vnd.android.cursor.item/event")
                return false;
            if (HostEnvironment.UserAccepts)
            {
                lock (EventIds)
                    EventIds.Add(intent.Extras?.GetLong(Android.Provider.CalendarContract.Events.InterfaceConsts.Id, 0) ?? 0);
                result = Android.App.Result.Ok;
            }
            return true;
        }
    }
}
