using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CloudTelriria;
using CloudTelriria.Helper;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.CommonDataFormatAPI;
using CyveZo.XPlatform.CommonDataFormatAPI.Models;
using CyveZo.XPlatform.Helpers;
using Tests.CloudAgentMobile;
using WelriLin;
using WelriLin.Model;
using Xunit;

namespace Tests.CloudTelriria
{
    /// <summary>
    /// The remote firmware update flow the app's cloud helper drives, through CloudManager against
    /// the local cloud server.
    /// </summary>
    [Collection("Cloud")]
    public class CloudManagerTests
    {
        private readonly CloudServerFixture server;

        public CloudManagerTests(CloudServerFixture server)
        {
            this.server = server;
        }

        private static CloudHelperHIDataModel Hi(string hiid, EarSide side) =>
            new CloudHelperHIDataModel { HIID = hiid, BTAddress = "AAECAwQF", EarSide = side, FirmwareVersion = "1.0", SerialNumber = hiid, IsRFUEnabled = true };

        /// <summary>
        /// The cloud helper's start for a pair of instruments: cloud initialised, device registered.
        /// </summary>
        private async Task<string> StartAsync(string rightId, string leftId)
        {
            CloudManager.Instance.CreateMobileDeviceWithHearingInstruments(new List<CloudHelperHIDataModel> { Hi(rightId, EarSide.Right), Hi(leftId, EarSide.Left) });
            await CloudManager.Instance.InitCloudAgentAsync(server.Url, true);
            return await CloudManager.Instance.RegisterMobileDeviceAsync();
        }

        private void OfferFirmware(string rfuId, string hiid, string version)
        {
            var firmware = new FirmwareUpdatePackageData { FirmwareData = new FirmwareUpdateData { FirmwareVersion = version, FirmwareCertificate = "Q0VSVA==", FirmwareChunks = { new FirmwareChunk { Data = new byte[] { 1, 2, 3 }, ChunkDataLength = 3 } } } };
            var package = new RemoteFirmwareUpdatePackage { PackageContents = { new RemoteFirmwareUpdatePackageData { RfuType = RemotePackageDataTypeRFU.NewFirmware, PayLoadContent = firmware.ToJson() } } };
            server.State.OfferFirmware(new JsonObject { ["RFUID"] = rfuId, ["FirmwareVersion"] = version, ["RFUType"] = (int)RemotePackageDataTypeRFU.NewFirmware, ["HIID"] = hiid, ["MarketingInfo"] = "Better sound", ["PackageData"] = package.ToJson() });
        }

        [Fact]
        public async Task InitialisesTheCloudAndRegistersTheDevice()
        {
            var deviceId = await StartAsync("UjE=", "TDE=");

            Assert.False(string.IsNullOrEmpty(deviceId));
            Assert.False(string.IsNullOrEmpty(CloudManager.Instance.LicenseString));
            var his = server.State.Devices[deviceId]["HearingInstruments"].AsArray();
            Assert.Equal(new[] { "UjE=", "TDE=" }, his.Select(h => (string)h["HIID"]));
        }

        [Fact]
        public async Task AcceptsThenWithdrawsTheConsent()
        {
            var deviceId = await StartAsync("UjI=", "TDI=");
            Assert.False(await CloudManager.Instance.CheckAcceptedConsent(deviceId));

            await CloudManager.Instance.AcceptPatientConsent(deviceId);
            Assert.Equal((int)ConsentStatus.ACCEPT, (int)server.State.Consents["TDI="]["status"]);

            await CloudManager.Instance.WithdrawnPatientConsent(deviceId);
            Assert.Equal((int)ConsentStatus.STOP, (int)server.State.Consents["UjI="]["status"]);
        }

        [Fact]
        public async Task ChecksDownloadsAndReportsAnUpdate()
        {
            OfferFirmware("rfu-r3", "UjM=", "2.0");
            var deviceId = await StartAsync("UjM=", "TDM=");
            var checks = new List<RFUStatusDetailed>();
            CloudManager.Instance.RFUStatusDetailedManagerTrigger += checks.Add;

            await CloudManager.Instance.CheckUpdate(deviceId);
            Assert.Equal("Better sound", await CloudManager.Instance.DownloadRelaseNotes(deviceId));
            var packages = await CloudManager.Instance.DownloadNewFirmware();
            Assert.True(await CloudManager.Instance.UpdateRFUHIStatus(deviceId, RFUProgressStatus.RFUInstallationProgress.Installed));
            CloudManager.Instance.RFUStatusDetailedManagerTrigger -= checks.Add;

            Assert.Equal(new[] { RFUStatusDetailed.Availability.AVAILABLE, RFUStatusDetailed.Availability.UNAVAILABLE, RFUStatusDetailed.Availability.AVAILABLE },
                         checks.Select(c => c.FirmwareAvailability));
            Assert.Equal("2.0", packages.Right.NewFirmware.Version);
            Assert.Null(packages.Left.NewFirmware);
            Assert.Equal((int)RFUStatus.PatientFinishedUpdate, (int)server.State.UpdateReports["UjM="].Last()["Status"]);
        }

        [Fact]
        public async Task SubmitsADeviceHistoryRecordForAChallenge()
        {
            var deviceId = await StartAsync("UjQ=", "TDQ=");

            Assert.Equal(16, ConversionHelpers.GetBytesFromBase64EncodedString(await CloudManager.Instance.GetHearingInstrumentsChallenge()).Length);
            Assert.True(await CloudManager.Instance.SubmitDhrData(deviceId, new byte[] { 7, 8 }, EarSide.Left));
            Assert.Contains(server.State.DeviceHistoryRecords, r => (string)r["PackageContents"][0]["HearingInstrumentID"] == "TDQ=" && (string)r["PackageContents"][0]["PayLoadContent"] == "Bwg=");
        }

        [Fact]
        public async Task FirmwareTheInstrumentAlreadyRunsIsReportedAsNoUpdate()
        {
            OfferFirmware("rfu-l5", "TDU=", "1.0");
            var deviceId = await StartAsync("UjU=", "TDU=");
            var raised = new List<global::WelriLin.CloudException.CloudExceptionType>();
            CloudManager.Instance.ServiceExceptionTriggered += raised.Add;

            await Assert.ThrowsAsync<ServiceException>(() => CloudManager.Instance.CheckUpdate(deviceId));
            CloudManager.Instance.ServiceExceptionTriggered -= raised.Add;

            Assert.Equal(new[] { global::WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_VERSIONEQUALS }, raised);
        }
    }
}
