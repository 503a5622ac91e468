/*
 * Tests that the SDK's firmware-update data model converts to the WelriLin cloud model by member
 * name. Fields are copied, the enums are mapped by name, and a null model converts to null.
 */
using WelriLin.Model;
using Xunit;
using Sdk = SdkManager.FirmwareUpdate;

namespace Tests.WelriLin
{
    public class CloudHelperHIDataModelTests
    {
        [Fact]
        public void SdkModelConvertsToTheCloudModelByMemberName()
        {
            var model = new Sdk.CloudHelperHIDataModel
            {
                HIID = "hi", SerialNumber = "123", LastFittedID = 7,
                EarSide = Sdk.EarSide.LEFT, PowerLevel = Sdk.DeviceConfiguration.HighPowerClosed,
            };

            var common = model.ToCommon();

            // LastFittedID arrives as an unsigned value in the cloud model.
            Assert.Equal(("hi", "123", 7u), (common.HIID, common.SerialNumber, common.LastFittedID));
            // The SDK's LEFT maps to the cloud enum's LEFT_EAR.
            Assert.Equal(EarSide.LEFT_EAR, common.EarSide);
            Assert.Equal(DeviceConfiguration.HighPowerClosed, common.PowerLevel);
            Assert.Null(((Sdk.CloudHelperHIDataModel)null).ToCommon());
        }
    }
}
