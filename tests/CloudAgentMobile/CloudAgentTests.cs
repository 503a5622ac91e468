using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CloudServer;
using CyveZo.XPlatform.CloudAgentMobile;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Common;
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
        public CloudState State { get; } = new CloudState();
        public string Url { get; }
        private readonly WebApplication app;

        public CloudServerFixture()
        {
            app = CloudServerApp.Create(new[] { "--CloudServer:Port=0" }, State);
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First() + "/";
        }

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// The cloud agent's state is static, so the tests that reach the cloud run one after another
    /// against one server.
    /// </summary>
    [CollectionDefinition("Cloud")]
    public class CloudCollection : ICollectionFixture<CloudServerFixture>
    {
    }

    [Collection("Cloud")]
    public class CloudAgentTests
    {
        private readonly CloudServerFixture server;
        private readonly HearingInstrumentDataModel right = new HearingInstrumentDataModel { HIID = "UklHSFQ=", EarSide = EarSide.Right, FirmwareVersion = "1.0", SerialNumber = "R1", IsRFUEnabled = true };
        private readonly HearingInstrumentDataModel left = new HearingInstrumentDataModel { HIID = "TEVGVA==", EarSide = EarSide.Left, FirmwareVersion = "1.0", SerialNumber = "L1" };

        public CloudAgentTests(CloudServerFixture server)
        {
            this.server = server;
            CloudAgent.SetBaseURI(server.Url, new Dictionary<string, string> { { "App_Version", "1.0.0" } });
        }

        /// <summary>
        /// A client licence, the agent initialised with it, the device registered.
        /// </summary>
        private async Task<string> LogInAndRegisterAsync()
        {
            var license = await CloudAgent.GetClientLicenseAsync(new AppLicenseRequestModel { HearingInstruments = new List<HearingInstrumentDataModel> { right, left } });
            Assert.True(await CloudAgent.InitializeAgentAsync(license));
            return await CloudAgent.RegisterMobileDeviceAsync(new MobileDeviceWithHearingInstruments { Language = "en-US", HearingInstruments = new List<HearingInstrumentDataModel> { right, left } });
        }

        [Fact]
        public async Task RenewsARefusedOrExpiredToken()
        {
            await LogInAndRegisterAsync();
            server.State.TokenLifetime = TimeSpan.FromSeconds(1);
            server.State.RevokeTokens();
            Assert.False(string.IsNullOrEmpty(await CloudAgent.RegisterMobileDeviceAsync(new MobileDeviceWithHearingInstruments())));

            server.State.TokenLifetime = TimeSpan.FromHours(1);
            await Task.Delay(1100);
            Assert.True(await CloudAgent.CanPerformRemoteFirmwareUpdateOnGivenHIAsync(right));
        }

        [Fact]
        public async Task ServerErrorsAndAMissingBaseUriRaiseServiceExceptions()
        {
            await LogInAndRegisterAsync();
            var notOffered = await Assert.ThrowsAsync<ServiceException>(() => CloudAgent.DownloadRFUAsync("unknown", right, null));
            Assert.Equal(HttpStatusCode.NotFound, notOffered.StatusCode);
            Assert.True(notOffered.Errors.ContainsKey("RFU_1613"));
            Assert.True((await Assert.ThrowsAsync<ServiceException>(() => CloudAgent.CanPerformRemoteFirmwareUpdateOnGivenHIAsync(left))).Errors.ContainsKey("RFU_1601"));

            CloudAgent.SetBaseURI(null);
            Assert.Equal(HttpStatusCode.BadRequest, (await Assert.ThrowsAsync<ServiceException>(() => CloudAgent.IsRemoteFirmwareUpdateServiceAvailableAsync())).StatusCode);
        }
    }
}
