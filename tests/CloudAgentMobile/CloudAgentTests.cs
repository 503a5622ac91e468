using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CloudServer;
using CyveZo.XPlatform.CloudAgentMobile;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.Helpers;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Tests.CloudAgentMobile
{
    /// <summary>
    /// The local cloud server on a free 127.0.0.1 port, shared by the tests of the agent.
    /// </summary>
    public sealed class CloudServerFixture : IDisposable
    {
        public string Url { get; }
        private readonly WebApplication app;

        public CloudServerFixture()
        {
            app = CloudServerApp.Create(new[] { "--CloudServer:Port=0", "--CloudServer:StateFile=" + stateFile });
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First() + "/";
        }

        private readonly string stateFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            System.IO.File.Delete(stateFile);
        }
    }

    /// <summary>
    /// The cloud agent's state is static, so the tests that reach the cloud run one after another
    /// against one server.
    /// </summary>
    [CollectionDefinition("Cloud")]
    public class CloudCollection : ICollectionFixture<CloudServerFixture>
    {
    }

    /// <summary>
    /// The server issues no licence, so the agent's jobs begin behind the licence check.
    /// </summary>
    [Collection("Cloud")]
    public class CloudAgentTests
    {
        private readonly CloudServerFixture server;

        public CloudAgentTests(CloudServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public async Task WithoutALicenceTheTokenAndSoTheLicenceAndItsRenewalAreRefused()
        {
            CloudAgent.SetBaseURI(server.Url);

            var issue = await Assert.ThrowsAsync<ServiceException>(() => CloudAgent.GetClientLicenseAsync(new AppLicenseRequestModel()));
            var renewal = await Assert.ThrowsAsync<ServiceException>(() => CloudAgent.RenewClientLicenseAsync("ZXhwaXJlZA=="));

            Assert.Equal(HttpStatusCode.Unauthorized, issue.StatusCode);
            Assert.True(issue.Errors.ContainsKey("SEC_05"));
            Assert.True(renewal.Errors.ContainsKey("SEC_05"));
        }

        [Fact]
        public async Task AMissingBaseUriIsABadRequest()
        {
            CloudAgent.SetBaseURI(null);
            Assert.Equal(HttpStatusCode.BadRequest, (await Assert.ThrowsAsync<ServiceException>(() => CloudAgent.IsRemoteFirmwareUpdateServiceAvailableAsync())).StatusCode);
        }
    }
}
