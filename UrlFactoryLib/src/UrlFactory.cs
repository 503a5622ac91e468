/*
 * Builds full URLs from JSON configuration text for a chosen environment. The constructor and
 * SetConfig parse that text into the shared Config, and SetEnvironment picks which host map later
 * lookups read, so both must be set before any lookup. GetUrl finds a named entry, resolves its
 * host through GetHost, fills ${name:default} placeholders, applies string.Format arguments, then
 * appends the path to the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UrlFactoryLib.Models;
using Newtonsoft.Json;

namespace UrlFactoryLib
{
    public class UrlFactory
    {
        private UrlConfig Config;
        private string Environment;

        /// <summary>
        /// The argument is parsed directly as JSON text, not opened as a file.
        /// </summary>
        public static UrlFactory InitFromConfigFile(string configFile)
        {
            return new UrlFactory(configFile);
        }

        private UrlFactory(string configFile)
        {
            Config = JsonConvert.DeserializeObject<UrlConfig>(configFile);
        }

        public void SetEnvironment(string environment)
        {
            Environment = environment;
        }

        public void SetConfig(string configFile)
        {
            Config = JsonConvert.DeserializeObject<UrlConfig>(configFile);
        }

        public void Refresh(string environment, string configFile)
        {
            SetEnvironment(environment);
            SetConfig(configFile);
        }

        public Env GetEnvironment()
        {
            var dict = Config.Hosts;
            // The indexer throws KeyNotFoundException when the environment has no host map.
            return dict[Environment];
        }

        public string GetDefault()
        {
            var env = GetEnvironment();
            return env.ContainsKey("default") ? env["default"] : "";
        }

        public string GetHost(string key)
        {
            var host = GetDefault();
            var env = GetEnvironment();

            // A blank key, or one missing from the map, leaves the default host in place.
            if (!string.IsNullOrWhiteSpace(key) && env != null)
            {
                var keyHost = env.ContainsKey(key) ? env[key] : null;

                if (keyHost != null)
                {
                    host = keyHost;
                }
            }

            return host;
        }

        public string GetUrl(string key, Dictionary<string, string> placeholders, params object[] parameters)
        {
            // An unknown key yields null instead of throwing.
            var url = Config.Urls.ContainsKey(key) ? Config.Urls[key] : null;

            if (url == null)
                return null;

            var host = GetHost(url.HostKey);
            var path = placeholders != null ? ReplaceUrlPlaceholders(url.Path, placeholders) : url.Path;

            // Runs after placeholder substitution, so braces inside substituted values are parsed
            // as format items too.
            path = string.Format(path, parameters ?? new object[] { });

            // No separator is inserted between host and path.
            return host + path;
        }

        protected virtual string ReplaceUrlPlaceholders(string url, Dictionary<string, string> placeholders)
        {
            if (url.Contains("${"))
            {
                // Splitting drops every '$' and '}' in the path, not only those in placeholders.
                // For example, "/a/${id:7}/b" yields "/a/", "{id:7" and "/b", and the middle piece
                // becomes the placeholder value or "7".
                var arr = url.Split('$', '}');

                for (var i = 0; i < arr.Count(); i++)
                {
                    var piece = arr[i];

                    if (piece.Length > 1 && piece[0] == '{')
                    {
                        piece = piece.Substring(1);

                        var parts = piece.Split(':');
                        var defaultValue = "";

                        // With several colons, the text after the last one is the default. With no
                        // colon, the default is empty.
                        if (parts.Count() > 1)
                            defaultValue = parts.Last();

                        var key = parts.First();

                        if (placeholders.ContainsKey(key))
                            piece = placeholders[key];
                        else
                            piece = defaultValue;
                    }

                    arr[i] = piece;
                }

                return string.Join("", arr);
            }

            return url;
        }
    }
}
