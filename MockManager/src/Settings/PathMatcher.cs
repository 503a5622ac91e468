/*
 * Tests a request URI's path and query against a rule's configured Base path and optional query
 * values. Url turns Base into an absolute URI only so its AbsolutePath can be compared; the host
 * is never compared. MatchUrl checks the path under the chosen MatcherPolicy and then, if Queries
 * is set, runs MatchQueries.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MockManager.Settings
{
    public class PathMatcher
    {
        Uri _Url;

        public string Base { get; set; }
        public Dictionary<string, string> Queries { get; set; }
        public Uri Url
        {
            get
            {
                if (_Url == null && !string.IsNullOrWhiteSpace(Base))
                {
                    // The leading '/' is trimmed so Path.Combine appends Base instead of treating
                    // it as rooted; Base "/api/users" gives AbsolutePath "/api/users".
                    string host = "http://localhost:8081";

                    string url = Path.Combine(host, Base.TrimStart('/'));
                    _Url = new Uri(url);
                }

                return _Url;
            }
        }

        public MatcherPolicy MatcherType { get; set; }

        public bool MatchUrl(Uri requestUri)
        {

            var url = Url;
            // Without a Base any path matches, and Queries are not checked either.
            if (url == null)
            {
                return true;
            }

            bool exactMismatch = MatcherType == MatcherPolicy.Exact && requestUri.AbsolutePath.ToLower() != url.AbsolutePath.ToLower();
            if (exactMismatch)
            {
                return false;
            }

            bool partialMismatch = MatcherType == MatcherPolicy.Contains && !requestUri.AbsolutePath.ToLower().Contains(url.AbsolutePath.ToLower());
            if (partialMismatch)
            {
                return false;
            }

            bool _MatchQueries = Queries == null || MatchQueries(requestUri);
            if (!_MatchQueries)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each configured key must be present (case-insensitive) and its first value, after
        /// unescaping, must equal the configured one exactly; extra request parameters are ignored.
        /// </summary>
        protected bool MatchQueries(Uri requestUri)
        {
            var requestQueries = HttpUtility.ParseQueryString(requestUri.Query);

            foreach (var testQueryKeyPair in Queries)
            {
                bool queryKeyNotFound = !requestQueries.ContainsKey(testQueryKeyPair.Key);
                if (queryKeyNotFound)
                {
                    return false;
                }

                string requestQueryValue = requestQueries[testQueryKeyPair.Key];
                bool queryValueDoesNotMatch = requestQueryValue != testQueryKeyPair.Value;
                if (queryValueDoesNotMatch)
                {
                    return false;
                }
            }

            return true;
        }

        public enum MatcherPolicy
        {
            Exact,
            Contains
        }
    }
}
