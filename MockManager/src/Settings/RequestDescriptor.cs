/*
 * Holds one mock rule and matches a request only when method, path and body all pass, with a null
 * Path or BodyPatterns accepting anything.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MockManager.Settings
{
    public class RequestDescriptor
    {
        public string Method { get; set; }
        public PathMatcher Path { get; set; }
        public BodyMatcher BodyPatterns { get; set; }
        public string ResponseFile { get; set; }

        public async Task<bool> Matches(HttpRequestMessage request)
        {
            if (request == null)
            {
                return false;
            }

            // Methods are compared upper-cased, so "get" in the config matches GET.
            var requestMethod = request.Method?.ToString().ToUpper();
            var method = Method.ToUpper();
            bool methodsMatch = requestMethod == method;
            if (!methodsMatch)
            {
                return false;
            }

            bool matchesUrl = Path == null || Path.MatchUrl(request.RequestUri);
            if (!matchesUrl)
            {
                return false;
            }

            // The body is read last, only after method and path have matched.
            bool matchesBody = BodyPatterns == null || (await BodyPatterns.MatchBody(request));
            if (!matchesBody)
            {
                return false;
            }

            return true;
        }

    }
}
