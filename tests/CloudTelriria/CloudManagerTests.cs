/*
 * Drives the app's cloud start against the local cloud server fixture. A hearing system with one
 * right-ear instrument is handed to the CloudManager singleton, and then both the start and the
 * device registration are expected to fail. Meanwhile, a handler on ServiceExceptionTriggered
 * collects the exception types the manager raises.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using CloudTelriria.Helper;
using CyveZo.XPlatform.Helpers;
using Tests.CloudAgentMobile;
using WelriLin;
using WelriLin.Model;
using Xunit;
using CloudException = CloudTelriria.Helper.CloudException;
using CloudExceptionType = WelriLin.CloudException.CloudExceptionType;

namespace Tests.CloudTelriria
{
    /// <summary>
    /// The app's cloud start through CloudManager against the local cloud server, which issues no
    /// licence: the remote firmware update flow stays behind the licence check.
    /// </summary>
    [Collection("Cloud")]
    public class CloudManagerTests
    {
        private readonly CloudServerFixture server;

        public CloudManagerTests(CloudServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public async Task TheCloudStartMeetsTheRefusedLicence()
        {
            CloudManager.Instance.CreateMobileDeviceWithHearingInstruments(new List<CloudHelperHIDataModel> { new CloudHelperHIDataModel { HIID = "UjE=", EarSide = EarSide.Right, FirmwareVersion = "1.0" } });
            var raised = new List<CloudExceptionType>();
            // The handler is removed again before the assertions, so the process-wide singleton
            // keeps no reference to this list.
            CloudManager.Instance.ServiceExceptionTriggered += raised.Add;

            var start = await Assert.ThrowsAsync<CloudException>(() => CloudManager.Instance.InitCloudAsync(server.Url));
            var register = await Assert.ThrowsAsync<ServiceException>(() => CloudManager.Instance.RegisterMobileDeviceAsync());
            CloudManager.Instance.ServiceExceptionTriggered -= raised.Add;

            // The start wraps the server's refusal: the inner ServiceException carries the SEC_05
            // error key and no licence string is stored. The two failed calls together raise three
            // UNKNOWN events.
            Assert.True(Assert.IsType<ServiceException>(start.InnerException).Errors.ContainsKey("SEC_05"));
            Assert.Null(CloudManager.Instance.LicenseString);
            Assert.Equal(HttpStatusCode.Unauthorized, register.StatusCode);
            Assert.Equal(new[] { CloudExceptionType.UNKNOWN, CloudExceptionType.UNKNOWN, CloudExceptionType.UNKNOWN }, raised);
        }
    }
}
