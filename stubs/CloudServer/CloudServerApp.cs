// Stand-in for the cloud backend: an ASP.NET Core minimal API bound to 127.0.0.1 on the configured
// port (CloudServer:Port, 0 for a free one) serving the routes of the app's cloud agent from a
// route table. Replies follow the service's form: JSON bodies, and on failure a status with
// {"Message", "Errors": {code: text}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace CloudServer
{
    /// <summary>
    /// One request as a route handler sees it: the query, the JSON body and the server state.
    /// </summary>
    public class CloudRequest
    {
        public HttpContext Context { get; set; }
        public CloudState State { get; set; }
        public JsonNode Body { get; set; }

        public string Query(string name) => Context.Request.Query[name].FirstOrDefault();

        public string Header(string name) => Context.Request.Headers[name].FirstOrDefault();
    }

    public record Route(string Method, string Path, bool NeedsToken, Func<CloudRequest, IResult> Handler);

    public static class CloudServerApp
    {
        public static WebApplication Create(string[] args, CloudState state = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            var config = builder.Configuration.GetSection("CloudServer");
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, config.GetValue("Port", 5080)));
            state = state ?? new CloudState();
            state.TokenLifetime = TimeSpan.FromSeconds(config.GetValue("TokenLifetimeSeconds", state.TokenLifetime.TotalSeconds));
            state.RfuServiceStatus = config.GetValue("RfuServiceStatus", state.RfuServiceStatus);
            state.ConsentID = config["ConsentID"] ?? state.ConsentID;
            state.ConsentMessage = config["ConsentMessage"] ?? state.ConsentMessage;
            state.OptionalConsentMessage = config["OptionalConsentMessage"] ?? state.OptionalConsentMessage;
            builder.Services.AddSingleton(state);

            var app = builder.Build();
            foreach (var route in CloudRoutes.Table)
            {
                app.MapMethods("/" + route.Path, new[] { route.Method }, (Func<HttpContext, Task<IResult>>)(context => Handle(context, state, route)));
            }
            return app;
        }

        private static async Task<IResult> Handle(HttpContext context, CloudState state, Route route)
        {
            if (route.NeedsToken)
            {
                var authorization = context.Request.Headers.Authorization.FirstOrDefault() ?? "";
                var token = authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
                if (!state.IsTokenValid(token))
                {
                    return Error(HttpStatusCode.Unauthorized, "SEC_01", "The access token is missing, unknown or expired.");
                }
            }
            var text = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();
            JsonNode body = null;
            try
            {
                body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, new JsonNodeOptions { PropertyNameCaseInsensitive = true });
            }
            catch (System.Text.Json.JsonException)
            {
                return Error(HttpStatusCode.BadRequest, "REQ_01", "The request body is not JSON.");
            }
            return route.Handler(new CloudRequest { Context = context, State = state, Body = body });
        }

        public static IResult Ok(JsonNode value = null)
        {
            return Results.Text((value ?? Success()).ToJsonString(), "application/json");
        }

        public static JsonObject Success()
        {
            return new JsonObject { ["StatusCode"] = 200, ["Message"] = "OK" };
        }

        public static IResult Error(HttpStatusCode status, string code, string message)
        {
            var body = new JsonObject { ["StatusCode"] = (int)status, ["Message"] = message, ["Errors"] = new JsonObject { [code] = message } };
            return Results.Text(body.ToJsonString(), "application/json", Encoding.UTF8, (int)status);
        }
    }
}
