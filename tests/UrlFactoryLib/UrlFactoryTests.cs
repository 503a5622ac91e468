/*
 * Tests that UrlFactory builds URLs from a JSON configuration. The chosen environment picks a set
 * of hosts, and each URL entry joins a host to a path. The path may hold named placeholders with a
 * default value, filled from a dictionary, and positional format slots filled from the extra
 * arguments.
 */
using System.Collections.Generic;
using UrlFactoryLib;
using Xunit;

namespace Tests.UrlFactoryLib
{
    public class UrlFactoryTests
    {
        private const string Config = @"{
  ""Hosts"": { ""PROD"": { ""default"": ""http://default"", ""api"": ""http://api"" } },
  ""Urls"": {
    ""labels"": { ""HostKey"": ""api"", ""Path"": ""/labels/${lang:en}/all"" },
    ""tip"": { ""HostKey"": ""api"", ""Path"": ""/tips/{0}"" },
    ""other"": { ""HostKey"": ""missing"", ""Path"": ""/x"" }
  }
}";

        [Fact]
        public void ResolvesUrlForEnvironmentWithPlaceholdersAndParameters()
        {
            var factory = UrlFactory.InitFromConfigFile(Config);
            factory.SetEnvironment("PROD");

            Assert.Equal("http://api/labels/de/all",
                factory.GetUrl("labels", new Dictionary<string, string> { ["lang"] = "de" }));
            // With no "lang" entry, the default given after the colon, "en", is used.
            Assert.Equal("http://api/labels/en/all", factory.GetUrl("labels", new Dictionary<string, string>()));
            Assert.Equal("http://api/tips/7", factory.GetUrl("tip", null, 7));
            // The host key "missing" is not in PROD, so the environment's "default" host is used.
            Assert.Equal("http://default/x", factory.GetUrl("other", null));
            // An unknown URL name gives null rather than an exception.
            Assert.Null(factory.GetUrl("unknown", null));
        }

        [Fact]
        public void UnknownEnvironmentThrows()
        {
            var factory = UrlFactory.InitFromConfigFile(Config);
            // SetEnvironment accepts the unknown name; the exception only comes when GetUrl looks
            // up the hosts.
            factory.SetEnvironment("TEST");
            Assert.Throws<KeyNotFoundException>(() => factory.GetUrl("tip", null, 1));
        }
    }
}
