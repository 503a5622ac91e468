// Stand-in for the places service the store locator searches with: address suggestions and their
// locations from Data/places.json.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using static CloudServer.AppBackend;

namespace CloudServer
{
    public static class AppPlaces
    {
        /// <summary>
        /// Neither endpoint checks an API key, while the Places service denies requests that lack a
        /// valid one.
        /// </summary>
        static JsonArray AllPlaces() => JsonNode.Parse(ReadData("places"))["places"].AsArray();

        /// <summary>
        /// The places whose description holds the input, whatever the case.
        /// </summary>
        public static IResult Autocomplete(HttpRequest r)
        {
            var input = r.Query["input"].ToString().Trim();
            var found = AllPlaces()
                .Where(p => input.Length > 0 && ((string)p["description"]).Contains(input, StringComparison.OrdinalIgnoreCase))
                .Select(p => new JsonObject { ["description"] = (string)p["description"], ["place_id"] = (string)p["place_id"] })
                .ToArray<JsonNode>();
            return Json(new JsonObject { ["status"] = found.Length > 0 ? "OK" : "ZERO_RESULTS", ["predictions"] = new JsonArray(found) });
        }

        public static IResult Details(HttpRequest r)
        {
            var place = AllPlaces().FirstOrDefault(p => (string)p["place_id"] == r.Query["place_id"].ToString());
            if (place == null)
                return Json(new JsonObject { ["status"] = "NOT_FOUND" });
            var location = new JsonObject { ["lat"] = (double)place["lat"], ["lng"] = (double)place["lng"] };
            return Json(new JsonObject { ["status"] = "OK", ["result"] = new JsonObject { ["geometry"] = new JsonObject { ["location"] = location } } });
        }
    }
}
