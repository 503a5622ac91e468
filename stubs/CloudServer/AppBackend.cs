// Stand-in for the app's own backend (content, stores and appointments, places, marketing console):
// what each server instance keeps from the requests, in its state file (CloudServer:StateFile, by
// default beside Data/ in the server's folder) so that a later start goes on from it, and the helpers
// its handlers share. Content, stores and places come from the data files under Data/ beside the server.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace CloudServer
{
    public class AppBackendState
    {
        /// <summary>Booked appointments by id: store, start time, clinician, the request's body.</summary>
        public ConcurrentDictionary<string, Appointment> Appointments { get; init; } = new ConcurrentDictionary<string, Appointment>();
        public ConcurrentQueue<JsonNode> Callbacks { get; init; } = new ConcurrentQueue<JsonNode>();
        public ConcurrentQueue<JsonNode> ContactRequests { get; init; } = new ConcurrentQueue<JsonNode>();
        /// <summary>Installations by id, each with the hearing aids it registered last.</summary>
        public ConcurrentDictionary<string, JsonNode> Installations { get; init; } = new ConcurrentDictionary<string, JsonNode>();
        /// <summary>Consents by installation id.</summary>
        public ConcurrentDictionary<string, JsonNode> Consents { get; init; } = new ConcurrentDictionary<string, JsonNode>();
        /// <summary>Log and usage items received, by kind ("cloud", "dwh", "usage", "rfu").</summary>
        public ConcurrentDictionary<string, ConcurrentQueue<JsonNode>> Received { get; init; } = new ConcurrentDictionary<string, ConcurrentQueue<JsonNode>>();

        public void Receive(string kind, JsonNode item) => Received.GetOrAdd(kind, _ => new ConcurrentQueue<JsonNode>()).Enqueue(item);

        private string file;

        /// <summary>
        /// The state kept in the file, or a new one when there is no file yet.
        /// </summary>
        public static AppBackendState Load(string file)
        {
            var state = File.Exists(file) ? JsonSerializer.Deserialize<AppBackendState>(File.ReadAllText(file)) : new AppBackendState();
            state.file = file;
            return state;
        }

        public void Save()
        {
            lock (this)
                File.WriteAllText(file, JsonSerializer.Serialize(this));
        }
    }

    public record Appointment(string Id, string ShopNumber, string StartTime, string EmployeeId, JsonNode Request);

    public static class AppBackend
    {
        static readonly ConditionalWeakTable<object, AppBackendState> States = new ConditionalWeakTable<object, AppBackendState>();

        /// <summary>
        /// The state of the server instance that got the request.
        /// </summary>
        public static AppBackendState State(HttpRequest r) => StateIn(r.HttpContext.RequestServices);

        /// <summary>
        /// The state of a running server instance.
        /// </summary>
        public static AppBackendState StateOf(Microsoft.AspNetCore.Builder.WebApplication app) => StateIn(app.Services);

        static AppBackendState StateIn(IServiceProvider services) => States.GetValue(services.GetRequiredService<IServer>(),
            _ => AppBackendState.Load(services.GetRequiredService<IConfiguration>()["CloudServer:StateFile"] ?? Path.Combine(AppContext.BaseDirectory, "backend-state.json")));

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
