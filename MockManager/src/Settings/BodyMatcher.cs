/*
 * Decides whether a request's body satisfies a rule's optional substring and regex conditions,
 * requiring both to hold when both are set.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace MockManager.Settings
{
    public class BodyMatcher
    {
        Regex _MatchesRegex;

        public string Contains { get; set; }
        public string Matches { get; set; }

        /// <summary>
        /// The regex is built once from Matches and cached; a blank Matches leaves it null, which
        /// skips the regex check.
        /// </summary>
        public Regex MatchesRegex
        {
            get
            {
                if (_MatchesRegex == null && !string.IsNullOrWhiteSpace(Matches))
                {
                    _MatchesRegex = new Regex(Matches);
                }

                return _MatchesRegex;
            }
        }

        public async Task<bool> MatchBody(HttpRequestMessage request)
        {
            if (request.Content == null)
            {
                return false;
            }

            string requestBody = await request.Content.ReadAsStringAsync();

            // A missing or whitespace-only body never matches, even when neither Contains nor
            // Matches is set.
            bool hasRequestBody = !string.IsNullOrWhiteSpace(requestBody);
            if (!hasRequestBody)
            {
                return false;
            }

            // The substring search is case-sensitive under the current culture.
            bool missesString = !string.IsNullOrWhiteSpace(Contains) && requestBody.IndexOf(Contains, StringComparison.CurrentCulture) == -1;
            if (missesString)
            {
                return false;
            }

            bool missesRegex = MatchesRegex != null && !MatchesRegex.IsMatch(requestBody);
            if (missesRegex)
            {
                return false;
            }

            return true;
        }
    }
}
