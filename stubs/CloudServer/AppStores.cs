// Stand-in for the app's store and appointment service: stores from Data/stores.json found near the
// location asked for; free slots computed from each store's clinicians and opening hours less the
// appointments booked here; bookings, changes, cancellations, call-back and contact requests kept.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using static CloudServer.AppBackend;

namespace CloudServer
{
    public static class AppStores
    {
        const double SearchRadiusKm = 50;

        static JsonArray AllStores() => JsonNode.Parse(ReadData("stores"))["stores"].AsArray();

        static JsonNode FindStore(string shopNumber) => AllStores().FirstOrDefault(s => (string)s["shopNumber"] == shopNumber);

        /// <summary>
        /// Great-circle distance in kilometres.
        /// </summary>
        static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
        {
            double rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) + Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lon2 - lon1) / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>
        /// The stores within the search radius of the location, nearest first.
        /// </summary>
        public static IResult Stores(HttpRequest r)
        {
            if (!double.TryParse(r.Query["latitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                || !double.TryParse(r.Query["longitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                return BadRequest("latitude and longitude are required.");
            var near = AllStores()
                .Select(s => (store: s, km: DistanceKm(lat, lon, (double)s["latitude"], (double)s["longitude"])))
                .Where(s => s.km <= SearchRadiusKm)
                .OrderBy(s => s.km)
                .Select(s => Public(s.store));
            return Json(new JsonObject { ["stores"] = new JsonArray(near.ToArray()) });
        }

        public static IResult StoreDetails(HttpRequest r)
        {
            var store = FindStore((string)r.RouteValues["shop"]);
            return store == null ? NotFound("The store") : Json(new JsonObject { ["stores"] = new JsonArray(Public(store)) });
        }

        /// <summary>
        /// The store as the app reads it: without the clinicians and hours the slots are made from.
        /// </summary>
        static JsonNode Public(JsonNode store)
        {
            var copy = store.DeepClone().AsObject();
            copy.Remove("employees");
            copy.Remove("hours");
            return copy;
        }

        /// <summary>
        /// For each day from "from" over "days" days on which the store opens, each clinician's
        /// slots through the opening hours, less those booked. A store without online booking
        /// answers no slots at all (null).
        /// </summary>
        public static IResult Slots(HttpRequest r)
        {
            var store = FindStore((string)r.RouteValues["shop"]);
            if (store == null)
                return NotFound("The store");
            if (!(bool)store["onLineBookingStatus"])
                return Json("null");
            if (!DateTime.TryParseExact(r.Query["from"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var from) || !int.TryParse(r.Query["days"], out var days))
                return BadRequest("from and days are required.");

            var hours = store["hours"];
            var open = TimeSpan.Parse((string)hours["open"], CultureInfo.InvariantCulture);
            var close = TimeSpan.Parse((string)hours["close"], CultureInfo.InvariantCulture);
            var minutes = (int)hours["slotMinutes"];
            var openDays = hours["days"].AsArray().Select(d => (string)d).ToHashSet();
            var booked = State(r).Appointments.Values.Where(a => a.ShopNumber == (string)store["shopNumber"]).Select(a => (a.StartTime, a.EmployeeId)).ToHashSet();

            var result = new JsonArray();
            for (var day = from.Date; day < from.Date.AddDays(days); day = day.AddDays(1))
            {
                if (!openDays.Contains(day.DayOfWeek.ToString()))
                    continue;
                var slots = new JsonArray();
                foreach (var employee in store["employees"].AsArray())
                {
                    for (var t = open; t + TimeSpan.FromMinutes(minutes) <= close; t += TimeSpan.FromMinutes(minutes))
                    {
                        var start = (day + t).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                        if (booked.Contains((start, (string)employee["id"])))
                            continue;
                        slots.Add(new JsonObject { ["startTime"] = start, ["duration"] = minutes, ["statusSlot"] = "free", ["employee"] = employee.DeepClone() });
                    }
                }
                result.Add(new JsonObject { ["day"] = day.ToString("yyyy-MM-ddT00:00:00", CultureInfo.InvariantCulture), ["slot"] = slots });
            }
            return Json(result);
        }

        static IResult Booked(string id, string message) =>
            Json(new JsonObject { ["statusCode"] = 200, ["responseStatusMessage"] = message, ["response"] = new JsonObject { ["appointmentId"] = id } });

        /// <summary>
        /// Books the first appointment of the request on its store and start time with the
        /// clinician asked for, or with the first one free then when none is; a slot no longer
        /// free is refused.
        /// </summary>
        public static IResult Book(HttpRequest r)
        {
            var body = Body(r);
            var appointment = body?["Appointments"]?.AsArray().FirstOrDefault();
            var shop = (string)appointment?["shop"]?["shopCode"];
            var start = (string)appointment?["start_time"];
            var store = shop == null ? null : FindStore(shop);
            if (store == null || start == null)
                return BadRequest("A known store and a start time are required.");
            var state = State(r);
            lock (state)
            {
                bool free(string employeeId) => !state.Appointments.Values.Any(a => a.ShopNumber == shop && a.StartTime == start && a.EmployeeId == employeeId);
                var employeeId = (string)appointment["employee"]?["id"]
                    ?? store["employees"].AsArray().Select(e => (string)e["id"]).FirstOrDefault(free);
                if (employeeId == null || !free(employeeId))
                    return CloudServerApp.Error(HttpStatusCode.Conflict, "SLOT_TAKEN", "The slot is no longer free.");
                var id = "apt-" + Guid.NewGuid().ToString("N").Substring(0, 12);
                state.Appointments[id] = new Appointment(id, shop, start, employeeId, body);
                return Booked(id, "booked");
            }
        }

        public static IResult Update(HttpRequest r)
        {
            var id = (string)r.RouteValues["id"];
            var state = State(r);
            if (!state.Appointments.TryGetValue(id, out var appointment))
                return NotFound("The appointment");
            state.Appointments[id] = appointment with { Request = Body(r) };
            return Booked(id, "updated");
        }

        /// <summary>
        /// Cancels the appointment; its slot is free again.
        /// </summary>
        public static IResult Cancel(HttpRequest r)
        {
            var id = (string)r.RouteValues["id"];
            return State(r).Appointments.TryRemove(id, out _) ? Booked(id, "cancelled") : NotFound("The appointment");
        }

        public static IResult Callback(HttpRequest r)
        {
            var body = Body(r);
            if (string.IsNullOrWhiteSpace((string)body?["customer"]?["phone"]))
                return BadRequest("A phone number is required for a call back.");
            State(r).Callbacks.Enqueue(body);
            return Json(new JsonObject { ["received"] = true });
        }

        /// <summary>
        /// A contact request needs the customer's name and e-mail and a message.
        /// </summary>
        public static IResult Contact(HttpRequest r)
        {
            var body = Body(r);
            var customer = body?["customer"];
            if (new[] { (string)customer?["name"], (string)customer?["email"], (string)body?["message"] }.Any(string.IsNullOrWhiteSpace))
                return BadRequest("Name, e-mail and message are required.");
            State(r).ContactRequests.Enqueue(body);
            return Json(new JsonObject { ["received"] = true });
        }
    }
}
