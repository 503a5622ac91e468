using System;

namespace MockManager
{
    public sealed class HttpUtility
    {
        /// <summary>
        /// Parses the query string into a HttpValueCollection collection.
        /// </summary>
        /// <param name="query">the part of URL after "?" (without leading "?")</param>
        /// <returns>HttpValueCollection with the parsed query string.</returns>
        public static HttpValueCollection ParseQueryString(string query)
        {
            // Null is rejected here, while an empty string is allowed.
            if (query == null)
                throw new ArgumentNullException("query");

            //remove leading "?" if present
            if (query.Length > 0 && query[0] == '?')
                query = query.Substring(1);

            //always expect urlencoded query string
            return new HttpValueCollection(query, true);
        }
    }
}
