/*
 * Configuration shapes read from JSON: environments map host keys to host strings, and named URLs
 * pair a host key with a path.
 */
using System.Collections.Generic;

namespace UrlFactoryLib.Models
{
    public class Env : Dictionary<string, string>
    {
    }

    public class Url
    {
        public string HostKey { get; set; }
        public string Path { get; set; }
    }

    public class UrlConfig
    {
        public Dictionary<string, Env> Hosts { get; set; }
        public Dictionary<string, Url> Urls { get; set; }
    }
}
