using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CloudServer;
using CyveZo.XPlatform.CloudAgentMobile;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Common;
using CyveZo.XPlatform.CommonDataFormatAPI;
using CyveZo.XPlatform.CommonDataFormatAPI.Models;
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

    public class CloudAgentTests : IClassFixture<CloudServerFixture>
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
        /// The cloud helper's start: a client licence, the agent initialised with it, the device registered.
        /// </summary>
        private async Task<string> LogInAndRegisterAsync()
        {
            var license = await CloudAgent.GetClientLicenseAsync(new AppLicenseRequestModel { HearingInstruments = new List<HearingInstrumentDataModel> { right, left } });
            Assert.True(await CloudAgent.InitializeAgentAsync(license));
            return await CloudAgent.RegisterMobileDeviceAsync(new MobileDeviceWithHearingInstruments { Language = "en-US", HearingInstruments = new List<HearingInstrumentDataModel> { right, left } });
        }

        [Fact]
        public async Task LogsInAndRegistersTheDevice()
        {
            var deviceId = await LogInAndRegisterAsync();

            Assert.False(string.IsNullOrEmpty(deviceId));
            Assert.Equal("UklHSFQ=", (string)server.State.Devices[deviceId]["HearingInstruments"][0]["HIID"]);
        }

        [Fact]
        public async Task AcceptsThenWithdrawsConsent()
        {
            var deviceId = await LogInAndRegisterAsync();
            var consent = await CloudAgent.GetLatestConsentAsync("EN-US", right, left, deviceId);

            Assert.True(await CloudAgent.SubmitPatientConsent("", consent.ConsentID, ConsentStatus.ACCEPT, right, left, "", "EN-US", "PAP"));
            Assert.Equal(((int)ConsentStatus.ACCEPT).ToString(), (await CloudAgent.GetPatientConsentStatusAsync(deviceId, left)).ConsentedTo);

            Assert.True(await CloudAgent.UpdatePatientConsent(consent.ConsentID, ConsentStatus.STOP, deviceId, right, left));
            Assert.Equal(((int)ConsentStatus.STOP).ToString(), (await CloudAgent.GetPatientConsentStatusAsync(deviceId, right)).ConsentedTo);
        }

        [Fact]
        public async Task ChecksAndDownloadsAnUpdateThenReportsItsStatus()
        {
            var firmware = new FirmwareUpdatePackageData { FirmwareData = new FirmwareUpdateData { FirmwareVersion = "2.0", FirmwareCertificate = "Q0VSVA==", FirmwareChunks = { new FirmwareChunk { Data = new byte[] { 1, 2, 3 }, ChunkDataLength = 3 } } } };
            var package = new RemoteFirmwareUpdatePackage { PackageContents = { new RemoteFirmwareUpdatePackageData { RfuType = RemotePackageDataTypeRFU.NewFirmware, PayLoadContent = firmware.ToJson() } } };
            server.State.OfferFirmware(new JsonObject { ["RFUID"] = "rfu-2", ["FirmwareVersion"] = "2.0", ["RFUType"] = (int)RemotePackageDataTypeRFU.NewFirmware, ["HIID"] = right.HIID, ["MarketingInfo"] = "Better sound", ["PackageData"] = package.ToJson() });
            var deviceId = await LogInAndRegisterAsync();

            var offered = Assert.Single(await CloudAgent.GetRFUHIStatusAsync(right, left, deviceId));
            Assert.Equal(EarSide.Right, offered.HearingInstrument.EarSide);
            Assert.Equal("Better sound", Assert.Single(await CloudAgent.GetRFUReleaseNotesAsync("EN-US", offered.FirmwareVersion, right, left)).MarketingInfo);

            var downloaded = new RemoteFirmwareUpdatePackage();
            downloaded.DeSerializeData((await CloudAgent.DownloadRFUAsync(offered.RFUID, right, null)).PackageData);
            Assert.True(Serializer.Deserialize<FirmwareUpdatePackageData>(Assert.Single(downloaded.PackageContents).PayLoadContent).IsRFUPackageDataValid());

            offered.Status = RFUStatus.PatientFinishedUpdate;
            Assert.True(await CloudAgent.UpdateRFUHIStatusAsync(offered));
            Assert.Equal((int)RFUStatus.PatientFinishedUpdate, (int)server.State.UpdateReports[right.HIID].Last()["Status"]);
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
