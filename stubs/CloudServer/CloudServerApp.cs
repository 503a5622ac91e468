// Stand-in for the cloud backend: an ASP.NET Core minimal API bound to 127.0.0.1 on the configured
// port (CloudServer:Port, 0 for a free one) serving the routes of the app's cloud agent from a
// route table; what a request changes is kept in the backend's state file. A refusal follows the
// service's form: a status with {"Message", "Errors": {code: text}}.
using System;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace CloudServer
{
    public record Route(string Method, string Path, Func<HttpRequest, IResult> Handler);

    public static class CloudServerApp
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, builder.Configuration.GetValue("CloudServer:Port", 5080)));

            var app = builder.Build();
            foreach (var route in CloudRoutes.Table)
            {
                app.MapMethods("/" + route.Path, new[] { route.Method }, (Func<HttpContext, IResult>)(context => route.Method == "GET" ? route.Handler(context.Request) : Keep(context.Request, route.Handler)));
            }
            // Every other route of the service needs an access token, which this server never gives.
            app.MapFallback((Func<IResult>)(() => Error(HttpStatusCode.Unauthorized, "SEC_01", "The access token is missing, unknown or expired.")));
            return app;
        }

        /// <summary>
        /// A request that may change what the server keeps: answered, then the state saved.
        /// </summary>
        static IResult Keep(HttpRequest r, Func<HttpRequest, IResult> handler)
        {
            var state = AppBackend.State(r);
            lock (state)
            {
                var result = handler(r);
                state.Save();
                return result;
            }
        }

        public static IResult Error(HttpStatusCode status, string code, string message)
        {
            var body = new JsonObject { ["StatusCode"] = (int)status, ["Message"] = message, ["Errors"] = new JsonObject { [code] = message } };
            return Results.Text(body.ToJsonString(), "application/json", Encoding.UTF8, (int)status);
        }
    }
}
