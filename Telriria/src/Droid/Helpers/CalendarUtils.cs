/*
 * Helpers for reading and changing calendar events through the ContentResolver. They use the
 * platform calendar events URI unless another URI is passed in. They can find the highest event
 * ID, predict the next one, check whether an event exists, and delete an event by ID.
 */
using System;
using Android.Content;
using Android.Net;
using Android.Provider;
using Android.Database;
using Uri = Android.Net.Uri;

namespace Telriria.Droid.Helpers
{
    public static class CalendarUtils
    {
        /// <summary>
        /// For a last ID of 41 this returns 42. Values of 0 or below, including -1 when the query
        /// fails, are returned unchanged, so callers must treat values of 0 or below as "no ID".
        /// </summary>
        public static long GetNewEventId(Context context, Uri localUri = null)
        {
            // get the last eventId
            long newEventId = GetLastEventId(context, localUri);
            if (newEventId > 0)
                newEventId += 1;

            return newEventId;
        }

        public static long GetLastEventId(Context context, Uri localUri = null)
        {
            var cr = context.ContentResolver;
            if (localUri == null)
                localUri = CalendarContract.Events.ContentUri;

            long lastEventId;
            try
            {
                // The projection asks the provider for MAX(_id) as a single column named max_id.
                // Any failure, such as missing calendar permission, ends up in the catch and
                // returns -1.
                var cur = cr.Query(localUri, new string[] { "MAX(_id) as max_id" }, null, null, "_id");
                cur.MoveToFirst();
                lastEventId = cur.GetLong(cur.GetColumnIndex("max_id"));
            }
            catch (Exception exc)
            {
                Console.WriteLine($"CalendarUtils:: Probably calendar premissions are missing\n{exc}");
                lastEventId = -1;
            }

            return lastEventId;
        }

        public static bool EventExists(Context context, long eventId, Uri localUri = null)
        {
            var cr = context.ContentResolver;

            if (localUri == null)
                localUri = CalendarContract.Events.ContentUri;

            var uri = ContentUris.WithAppendedId(localUri, eventId);
            // The ID is both added to the URI and given as a selection argument. The event counts
            // as existing when at least one row comes back.
            var cur = cr.Query(uri, new string[] { "_id" },
                                            "_id = ?",
                                            new string[] { eventId.ToString() },
                                            null);

            return cur.Count >= 1;
        }

        public static int DeleteEvent(Context context, long eventId, Uri localUri = null)
        {
            var cr = context.ContentResolver;

            if (localUri == null)
                localUri = CalendarContract.Events.ContentUri;

            var uri = ContentUris.WithAppendedId(localUri, eventId);
            // Returns the number of rows the provider deleted, so 0 means nothing was removed.
            return cr.Delete(uri, null, null);
        }
    }
}
