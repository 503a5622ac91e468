// Stand-in for the cloud backend: the route table. Each entry is the verb, the path and the
// handler, which computes its reply from the request. New routes are added as entries here.
// The backend is also the licence server, and a licence-server stand-in always refuses: it issues
// and renews no client licence and gives no access token for any licence, so every route that
// needs a token is refused (CloudServerApp).
using System.Collections.Generic;
using System.Net;
using Microsoft.AspNetCore.Http;
using static CloudServer.CloudServerApp;

namespace CloudServer
{
    public static class CloudRoutes
    {
        public static readonly List<Route> Table = new List<Route>
        {
            // Authentication and licences
            new Route("GET", "api/device/token", Token),
            new Route("POST", "api/telekey/getclientlicense", r => Error(HttpStatusCode.BadRequest, "SEC_07", "No client licence is issued.")),
            new Route("POST", "api/telekey/renew", r => Error(HttpStatusCode.BadRequest, "SEC_07", "No client licence is renewed.")),

            // The app's own backend: content (AppContent), stores and appointments (AppStores),
            // places (AppPlaces), marketing console (AppConsole)
            new Route("GET", "cms/{**path}", AppContent.Content),
            new Route("GET", "api/stores", AppStores.Stores),
            new Route("GET", "api/stores/{type}/{shop}", AppStores.StoreDetails),
            new Route("GET", "api/stores/{type}/{shop}/slots", AppStores.Slots),
            new Route("POST", "api/appointments", AppStores.Book),
            new Route("PUT", "api/appointments/{id}", AppStores.Update),
            new Route("DELETE", "api/appointments/{id}", AppStores.Cancel),
            new Route("POST", "api/callbacks", AppStores.Callback),
            new Route("POST", "api/contact", AppStores.Contact),
            new Route("GET", "maps/api/place/autocomplete/json", AppPlaces.Autocomplete),
            new Route("GET", "maps/api/place/details/json", AppPlaces.Details),
            new Route("POST", "mc/installations", AppConsole.AppStart),
            new Route("PUT", "mc/installations/devices", AppConsole.Devices),
            new Route("POST", "mc/consents", AppConsole.Consent),
            new Route("POST", "mc/logs/cloud", AppConsole.Upload("cloud")),
            new Route("POST", "mc/logs/dwh", AppConsole.Upload("dwh")),
            new Route("POST", "mc/usage", AppConsole.Upload("usage")),
            new Route("POST", "mc/rfu/status", AppConsole.RfuStatus),
            new Route("GET", "mc/usage/target", AppConsole.TargetUsage),
            new Route("GET", "mc/usage/matrix", AppConsole.UsageMatrix),
        };

        /// <summary>
        /// No licence gets a token: a request without one (an empty one, or a refresh token, which
        /// this server never issued) is refused with SEC_05, any other licence with SEC_06.
        /// </summary>
        private static IResult Token(HttpRequest r)
        {
            var authorization = r.Headers.Authorization.ToString();
            var license = authorization.StartsWith("License") ? authorization.Substring(7).Trim() : "";
            return license.Length == 0
                ? Error(HttpStatusCode.Unauthorized, "SEC_05", "The licence is missing.")
                : Error(HttpStatusCode.Unauthorized, "SEC_06", "The licence is not valid.");
        }
    }
}
