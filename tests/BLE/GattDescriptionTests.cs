using System;
using System.Threading.Tasks;
using BLE.GATT;
using Xunit;

namespace Tests.BLE
{
    public class GattDescriptionTests
    {
        [Theory]
        [InlineData(GATTDescriptionPlatform.Palpatine5, "BLE.HI.GNCurrentActiveProgram", 1)]
        [InlineData(GATTDescriptionPlatform.Palpatine6DFU, "BLE.HI.DFU.DFUMtu", 0)]
        [InlineData(GATTDescriptionPlatform.Dooku1, "BLE.HI.GNCurrentActiveProgram", 0)]
        [InlineData(GATTDescriptionPlatform.NonGN, "BLE.HI.DevInfoPnPID", 0)]
        public async Task LoadsEmbeddedDescriptionOfPlatform(GATTDescriptionPlatform platform, string refName, int handle)
        {
            var manager = new GATTDescriptionManager();
            var description = await manager.GetDescription(platform);

            var characteristic = description.LookupCharacteristicsByRefName(refName);
            Assert.Equal(handle, characteristic.Handle);
            Assert.Same(characteristic, description.LookupCharacteristicsByUUID(new Guid(characteristic.UUID)));
            Assert.Contains(characteristic, characteristic.Service.Characteristics);
            Assert.Null(description.LookupCharacteristicsByHandle(200));
            Assert.Same(description, await manager.GetDescription(platform));
        }
    }
}
