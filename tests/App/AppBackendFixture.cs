using System;
using System.Linq;
using CloudServer;
using FileProviderLib;
using Microsoft.AspNetCore.Builder;
using Telriria;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// The local backend on a free 127.0.0.1 port; the app reaches it through a downloaded copy of
    /// its URL configuration (read before the shipped one) that names that port.
    /// </summary>
    public sealed class AppBackendFixture : IDisposable
    {
        public WebApplication Server { get; }
        public int Port { get; }

        public AppBackendFixture()
        {
            Server = CloudServerApp.Create(new[] { "--CloudServer:Port=0" });
            Server.StartAsync().GetAwaiter().GetResult();
            var port = Port = new Uri(Server.Urls.First()).Port;
            const string file = "config.urls.json";
            var provider = new DownloadedCopy("region-emea/country-cross/urls");
            provider.Save(file, provider.LoadFromStaticAsset(file).Replace("127.0.0.1:5080", "127.0.0.1:" + port));
            Telriria.App.RefreshUrlFactory();
            Telriria.App.RefreshConnectionHandler();
        }

        public void Dispose() => Server.StopAsync().GetAwaiter().GetResult();

        /// <summary>
        /// Writes over the shipped file, as a download does.
        /// </summary>
        private class DownloadedCopy : FileProvider
        {
            public DownloadedCopy(string folder) : base(folder) { }

            public override bool ShouldSave(string filename, string content) => true;
        }
    }
}
