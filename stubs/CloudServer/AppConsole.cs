// Stand-in for the app's marketing console: installations and their hearing aids, consents, log
// and usage uploads and firmware-update reports kept per installation; the wearing-time target
// and usage distribution from Data/usage/.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using static CloudServer.AppBackend;

namespace CloudServer
{
    public static class AppConsole
    {
        const string InstallationHeader = "x-telriria-installation-id";

        /// <summary>
        /// An app start: a known installation keeps its id and the devices it registered, any other
        /// gets a new one.
        /// </summary>
        public static IResult AppStart(HttpRequest r)
        {
            var body = Body(r) ?? new JsonObject();
            var state = State(r);
            var id = (string)body["installationId"];
            if (string.IsNullOrEmpty(id) || !state.Installations.ContainsKey(id))
                id = Guid.NewGuid().ToString("N");
            else if (body["devices"] == null && state.Installations[id]["devices"] is JsonNode devices)
                body["devices"] = devices.DeepClone();
            state.Installations[id] = body;
            return Json(new JsonObject { ["installationId"] = id });
        }

        /// <summary>
        /// The known installation that sent the request, or null.
        /// </summary>
        static string Installation(HttpRequest r)
        {
            var id = r.Headers[InstallationHeader].ToString();
            return State(r).Installations.ContainsKey(id) ? id : null;
        }

        static IResult Unknown() => BadRequest("The installation is not registered.");

        public static IResult Devices(HttpRequest r)
        {
            var id = Installation(r);
            if (id == null)
                return Unknown();
            State(r).Installations[id]["devices"] = Body(r)?["devices"]?.DeepClone();
            return Json(new JsonObject { ["received"] = true });
        }

        public static IResult Consent(HttpRequest r)
        {
            var id = Installation(r);
            if (id == null)
                return Unknown();
            State(r).Consents[id] = Body(r);
            return Json(new JsonObject { ["received"] = true });
        }

        /// <summary>
        /// Keeps each item of the uploaded list under its kind; answers how many came.
        /// </summary>
        public static Func<HttpRequest, IResult> Upload(string kind) => r =>
        {
            if (Installation(r) == null)
                return Unknown();
            var items = Body(r) as JsonArray;
            if (items == null)
                return BadRequest("A list of items is required.");
            foreach (var item in items)
                State(r).Receive(kind, item?.DeepClone());
            return Json(new JsonObject { ["received"] = items.Count });
        };

        public static IResult RfuStatus(HttpRequest r)
        {
            if (Installation(r) == null)
                return Unknown();
            State(r).Receive("rfu", Body(r));
            return Json(new JsonObject { ["received"] = true });
        }

        /// <summary>
        /// The daily wearing-time target for the model, or the default one.
        /// </summary>
        public static IResult TargetUsage(HttpRequest r)
        {
            var targets = JsonNode.Parse(ReadData("usage/target"));
            var target = targets["models"]?[r.Query["model"].ToString()] ?? targets["default"];
            return Json(new JsonObject { ["target"] = (string)target });
        }

        public static IResult UsageMatrix(HttpRequest r) => Json(ReadData("usage/matrix"));
    }
}
