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
