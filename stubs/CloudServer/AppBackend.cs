// Stand-in for the app's own backend (content, stores and appointments, places, marketing console):
// what each server instance keeps from the requests, and the helpers its handlers share. Content,
// stores and places come from the data files under Data/ beside the server.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace CloudServer
{
    public class AppBackendState
    {
        /// <summary>Booked appointments by id: store, start time, clinician, the request's body.</summary>
        public ConcurrentDictionary<string, Appointment> Appointments { get; } = new ConcurrentDictionary<string, Appointment>();
        public ConcurrentQueue<JsonNode> Callbacks { get; } = new ConcurrentQueue<JsonNode>();
        public ConcurrentQueue<JsonNode> ContactRequests { get; } = new ConcurrentQueue<JsonNode>();
        /// <summary>Installations by id, each with the hearing aids it registered last.</summary>
        public ConcurrentDictionary<string, JsonNode> Installations { get; } = new ConcurrentDictionary<string, JsonNode>();
        /// <summary>Consents by installation id.</summary>
        public ConcurrentDictionary<string, JsonNode> Consents { get; } = new ConcurrentDictionary<string, JsonNode>();
        /// <summary>Log and usage items received, by kind ("cloud", "dwh", "usage", "rfu").</summary>
        public ConcurrentDictionary<string, ConcurrentQueue<JsonNode>> Received { get; } = new ConcurrentDictionary<string, ConcurrentQueue<JsonNode>>();

        public void Receive(string kind, JsonNode item) => Received.GetOrAdd(kind, _ => new ConcurrentQueue<JsonNode>()).Enqueue(item);
    }

    public record Appointment(string Id, string ShopNumber, string StartTime, string EmployeeId, JsonNode Request);

    public static class AppBackend
    {
        static readonly ConditionalWeakTable<object, AppBackendState> States = new ConditionalWeakTable<object, AppBackendState>();

        /// <summary>
        /// The state of the server instance that got the request.
        /// </summary>
        public static AppBackendState State(HttpRequest r) => States.GetValue(r.HttpContext.RequestServices.GetRequiredService<IServer>(), _ => new AppBackendState());

        /// <summary>
        /// The state of a running server instance.
        /// </summary>
        public static AppBackendState StateOf(Microsoft.AspNetCore.Builder.WebApplication app) => States.GetValue(app.Services.GetRequiredService<IServer>(), _ => new AppBackendState());

        public static string DataFolder => Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>
        /// The data file at the relative path (".json" added), or null when there is none or the
        /// path leaves the data folder.
        /// </summary>
        public static string ReadData(string relativePath)
        {
            var root = Path.GetFullPath(DataFolder);
            var path = Path.GetFullPath(Path.Combine(root, relativePath + ".json"));
            if (!path.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(path))
                return null;
            return File.ReadAllText(path);
        }

        public static JsonNode Body(HttpRequest r)
        {
            using var reader = new StreamReader(r.Body);
            var text = reader.ReadToEndAsync().GetAwaiter().GetResult();
            return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
        }

        public static IResult Json(JsonNode node) => Results.Text(node?.ToJsonString() ?? "null", "application/json");

        public static IResult Json(string json) => Results.Text(json, "application/json");

        public static IResult NotFound(string what) => CloudServerApp.Error(HttpStatusCode.NotFound, "NOT_FOUND", what + " is not known.");

        public static IResult BadRequest(string message) => CloudServerApp.Error(HttpStatusCode.BadRequest, "BAD_REQUEST", message);
    }
}
