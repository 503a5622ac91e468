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
            Server = CloudServerApp.Create(new[] { "--CloudServer:Port=0", "--CloudServer:StateFile=" + StateFile });
            Server.StartAsync().GetAwaiter().GetResult();
            Port = new Uri(Server.Urls.First()).Port;
            urls.Save(File, urls.LoadFromStaticAsset(File).Replace("127.0.0.1:5080", "127.0.0.1:" + Port));
            Telriria.App.RefreshUrlFactory();
            Telriria.App.RefreshConnectionHandler();
        }

        /// <summary>Each server keeps what it is told in a file of its own, gone with it.</summary>
        public string StateFile { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");

        const string File = "config.urls.json";
        private readonly DownloadedCopy urls = new DownloadedCopy("region-emea/country-cross/urls");

        /// <summary>
        /// The app goes back to the shipped configuration.
        /// </summary>
        public void Dispose()
        {
            urls.Clear(File);
            Server.StopAsync().GetAwaiter().GetResult();
            System.IO.File.Delete(StateFile);
        }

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
