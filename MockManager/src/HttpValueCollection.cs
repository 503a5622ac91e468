/*
 * Holds an ordered list of query-string name/value pairs that keeps duplicates and null keys,
 * parsing a raw query string on construction and writing one back out through ToString. Lookups by
 * key use case-insensitive ordinal comparison and act on every matching pair, except the indexer,
 * which reads or writes only the first. Pairs keep their insertion order, so parsing followed by
 * ToString(false) writes the pairs back in query order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Collections.ObjectModel;

namespace MockManager
{
    public class HttpValueCollection : Collection<HttpValue>
    {
        public HttpValueCollection()
        {
        }

        public HttpValueCollection(string query)
            : this(query, true)
        {
        }

        public HttpValueCollection(string query, bool urlencoded)
            : this()
        {
            if (!string.IsNullOrEmpty(query))
                FillFromString(query, urlencoded);
        }

        /// <summary>
        /// Both accessors use Enumerable.First, so a key absent from the collection throws
        /// InvalidOperationException instead of giving null; check ContainsKey first.
        /// </summary>
        public string this[string key]
        {
            get
            {
                return this.First(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
            }
            set
            {
                this.First(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).Value = value;
            }
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="key">The key of the item to add.</param>
        /// <param name="value">The value of the item to add.</param>
        public void Add(string key, string value)
        {
            this.Add(new HttpValue(key, value));
        }

        public bool ContainsKey(string key)
        {
            return this.Any(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public string[] GetValues(string key)
        {
            return this.Where(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Value)
                .ToArray();
        }

        public void Remove(string key)
        {
            // The matches are copied with ToList before removing, because removing from the
            // collection while enumerating it would invalidate the enumerator.
            foreach (HttpValue item in this.Where(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).ToList())
                base.Remove(item);
        }

        /// <summary>
        /// Returns url-encoded string of all name-value pairs.
        /// </summary>
        public override string ToString()
        {
            return ToString(true);
        }

        public virtual string ToString(bool urlencoded)
        {
            return ToString(urlencoded, null);
        }

        /// <summary>
        /// Keys in excludeKeys are checked before encoding and skipped entirely. A null key writes
        /// only its value, and an empty or null value writes just "key=": pairs ("a","x y"),
        /// (null,"z"), ("b","") give "a=x%20y&amp;z&amp;b=".
        /// </summary>
        public virtual string ToString(bool urlencoded, IDictionary excludeKeys)
        {
            if (this.Count == 0)
                return string.Empty;

            StringBuilder builder = new StringBuilder();
            foreach (HttpValue item in this)
            {
                string key = item.Key;
                if (excludeKeys == null || !excludeKeys.Contains(key))
                {
                    string value = item.Value;
                    if (urlencoded && key != null)
                        key = Uri.EscapeDataString(key);
                    if (builder.Length > 0)
                        builder.Append('&');
                    builder.Append(key != null ? (key + "=") : string.Empty);
                    if (value != null && value.Length > 0)
                    {
                        if (urlencoded)
                            value = Uri.EscapeDataString(value);
                        builder.Append(value);
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Each pass of the outer loop reads one pair up to the next '&amp;'; only the first '='
        /// splits key from value, so "a=b=c" gives key "a" and value "b=c". A segment with no '='
        /// becomes a pair with a null key, as "b" does in "a=1&amp;b".
        /// </summary>
        private void FillFromString(string query, bool urlencoded)
        {
            int length = (query != null) ? query.Length : 0;
            for (int index = 0; index < length; ++index)
            {
                int startIndex = index;
                int separatorIndex = -1;
                while (index < length)
                {
                    char ch = query[index];
                    if (ch == '=')
                    {
                        if (separatorIndex < 0)
                            separatorIndex = index;
                    }
                    else if (ch == '&')
                        break;
                    ++index;
                }
                string key = null;
                string value = null;
                if (separatorIndex >= 0)
                {
                    key = query.Substring(startIndex, separatorIndex - startIndex);
                    value = query.Substring(separatorIndex + 1, index - separatorIndex - 1);
                }
                else
                    value = query.Substring(startIndex, index - startIndex);

                if (urlencoded)
                    this.Add(key == null ? null : Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
                else
                    this.Add(key, value);

                // A trailing '&' ends the loop without another pass, so this adds the empty
                // key-less pair that follows it: "a=1&" yields ("a","1") and (null,"").
                if (index == length - 1 && query[index] == '&')
                    this.Add(null, string.Empty);
            }
        }
    }
}
