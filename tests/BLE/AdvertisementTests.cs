using System;
using BLE;
using Xunit;

namespace Tests.BLE
{
    public class AdvertisementTests
    {
        [Fact]
        public void ParsesNameServicesAndVendorData()
        {
            var vendor = new byte[31];
            vendor[0] = 0x89;
            vendor[2] = 0x61;                                  // hardware platform C6.1
            new byte[] { 1, 2, 3, 4, 5 }.CopyTo(vendor, 3);    // serial number
            vendor[8] = 0x01 | (3 << 1) | (2 << 4);            // left, brand 3, receiver 2
            BitConverter.GetBytes(0x12345678u).CopyTo(vendor, 15);
            BitConverter.GetBytes(42u).CopyTo(vendor, 27);
            var packet = new byte[] { 3, 0x09, (byte)'H', (byte)'I', 3, 0x03, 0xF0, 0xFD, 32, 0xFF }
                .Concat(vendor);

            var adv = new BLEAdvertisementPackage(packet);

            Assert.Equal("HI", adv.CompleteLocalName);
            Assert.Equal(new[] { new Guid("0000f0fd-0000-1000-8000-00805f9b34fb") }, adv.Services);
            Assert.Equal("C6.1", adv.HardwarePlatform);
            Assert.Equal(0x0504030201ul, adv.SerialnumberAsLong);
            Assert.True(adv.IsLeftSide);
            Assert.Equal(3, adv.Brand);
            Assert.Equal(2, adv.DeviceReceiverConfig);
            Assert.Equal(0x12345678u, adv.ProductID);
            Assert.Equal(42u, adv.LastFittedId);
        }
    }

}
