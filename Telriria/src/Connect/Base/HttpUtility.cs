/*
 * Parses and rebuilds URL query strings as an ordered list of key/value pairs. The list allows
 * duplicate keys and matches keys case-insensitively under the current culture. ParseQueryString
 * strips the leading '?' that Uri.Query includes and hands the rest to HttpValueCollection, which
 * splits it on '&' and on the first '=' of each pair, percent-decoding both parts. ToString
 * reverses this, percent-encoding keys and values; ServiceDescriptor uses the pair to append
 * request properties to a URL's query. ExtractYoutubeVideoId builds on the parser to read a video
 * id from a link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Telriria.Helpers;

namespace Telriria.Connect.Base
{
    public sealed class HttpUtility
    {
        public static HttpValueCollection ParseQueryString(string query)
        {
            if (query == null)
                throw new ArgumentNullException("query");
            // Only one leading '?' is removed; an empty query produces an empty collection.
            if (query.Length > 0 && query[0] == '?')
                query = query.Substring(1);
            return new HttpValueCollection(query, true);
        }

        public static string ExtractYoutubeVideoId(string fullUrl)
        {
            if (string.IsNullOrWhiteSpace(fullUrl))
                return null;

            try
            {
                Uri uri = new Uri(fullUrl);
                HttpValueCollection qs = HttpUtility.ParseQueryString(uri.Query);
                string videId = null;

                // A v query parameter, matched in any case, wins. Otherwise the last path segment
                // is taken, which suits links that carry the id in the path.
                if (qs.ContainsKey("v"))
                {
                    videId = qs["v"];
                }
                else
                {
                    videId = uri.Segments.LastOrDefault();
                }
                return videId;
            }
            catch (Exception ex)
            {
                // Relative or malformed URLs make the Uri constructor throw; the error is logged
                // and null is returned instead.
                ex.Log($"Error while parsing url: {ex}");
                return null;
            }

        }
    }

    public sealed class HttpValue
    {
        public HttpValue()
        {
        }

        public HttpValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }

    public class HttpValueCollection : System.Collections.ObjectModel.Collection<HttpValue>
    {
        public HttpValueCollection()
        {
        }

        public HttpValueCollection(string query)
                : this(query, true)
        {
        }

        public HttpValueCollection(string query, bool urlencoded)
        {
            if (!string.IsNullOrEmpty(query))
                FillFromString(query, urlencoded);
        }

        public string this[string key]
        {
            get
            {
                // First throws InvalidOperationException when no key matches. With duplicate keys,
                // only the first match is read or written.
                return this.First(x => string.Equals(x.Key, key, StringComparison.CurrentCultureIgnoreCase)).Value;
            }
            set
            {
                this.First(x => string.Equals(x.Key, key, StringComparison.CurrentCultureIgnoreCase)).Value = value;
            }
        }

        public void Add(string key, string value)
        {
            this.Add(new HttpValue(key, value));
        }

        public bool ContainsKey(string key)
        {
            return this.Any(x => string.Equals(x.Key, key, StringComparison.CurrentCultureIgnoreCase));
        }

        public string[] GetValues(string key)
        {
            // Returns every value for the key in insertion order, or an empty array.
            return this.Where(x => string.Equals(x.Key, key, StringComparison.CurrentCultureIgnoreCase)).Select(x => x.Value).ToArray();
        }

        public void Remove(string key)
        {
            // Walking backwards keeps the indexes of unvisited items stable while RemoveAt shifts
            // later ones down.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (string.Equals(Items[i].Key, key, StringComparison.CurrentCultureIgnoreCase))
                    RemoveAt(i);
            }
        }

        public override string ToString()
        {
            return ToString(true);
        }

        public virtual string ToString(bool urlencoded)
        {
            return ToString(urlencoded, null);
        }

        public virtual string ToString(bool urlencoded, IDictionary excludeKeys)
        {
            if (Count == 0)
                return string.Empty;

            var builder = new StringBuilder();
            foreach (var item in this)
            {
                var key = item.Key;
                // Exclusion is checked against the raw key, before encoding.
                if (excludeKeys != null && excludeKeys.Contains(key))
                    continue;

                var value = item.Value;
                // Keys and values are both percent-encoded when written.
                if (urlencoded && key != null)
                    key = Uri.EscapeDataString(key);
                if (builder.Length > 0)
                    builder.Append('&');
                // A null key writes the value alone, and a null or empty value leaves a bare
                // "key=", so (null, "x") and ("k", "") become "x" and "k=".
                builder.Append(key != null ? (key + "=") : string.Empty);
                if (value != null && value.Length > 0)
                {
                    if (urlencoded)
                        value = Uri.EscapeDataString(value);
                    builder.Append(value);
                }
            }
            return builder.ToString();
        }

        private void FillFromString(string query, bool urlencoded)
        {
            int length = (query != null) ? query.Length : 0;
            for (int i = 0; i < length; i++)
            {
                int startIndex = i;
                int equalsIndex = -1;
                // Scans to the next '&', remembering only the first '=', so "c=x=y" parses as key
                // c with value "x=y". The for loop's increment then steps past the '&'.
                while (i < length)
                {
                    char ch = query[i];
                    if (ch == '=')
                    {
                        if (equalsIndex < 0)
                        {
                            equalsIndex = i;
                        }
                    }
                    else if (ch == '&')
                    {
                        break;
                    }
                    i++;
                }
                string key = null;
                string value = null;
                if (equalsIndex >= 0)
                {
                    key = query.Substring(startIndex, equalsIndex - startIndex);
                    value = query.Substring(equalsIndex + 1, (i - equalsIndex) - 1);
                }
                else
                {
                    // A part with no '=' has a null key and is stored as a value only, so "a=1&b"
                    // yields (a, 1) and (null, b). An empty part between "&&" yields (null, "").
                    value = query.Substring(startIndex, i - startIndex);
                }
                if (urlencoded)
                {
                    // Uri.UnescapeDataString decodes percent escapes but leaves '+' as is rather
                    // than turning it into a space.
                    this.Add(key == null ? null : Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
                }
                else
                {
                    this.Add(key, value);
                }
                // A trailing '&' adds one more empty pair, so "a=1&" parses to (a, 1) and (null,
                // "").
                if ((i == (length - 1)) && (query[i] == '&'))
                {
                    this.Add(null, string.Empty);
                }
            }
        }
    }
}
