using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Device;
using Foundation.Core.BusinessLayer.Configuration;
using Plugin.BLE.Android;
using Taltalin.Core.Connection;
using Taltalin.Core.Devices;
using Xunit;
using Core = Taltalin.Core.Common.Taltalin;

namespace Tests.Taltalin
{
    [Collection("Android host")]
    public class TaltalinTests
    {
        static readonly byte[] NonCrossService = Guid.Parse("7D74F4BD-C74A-4431-862C-CCE884371592").ToString("N")
            .Select((c, i) => i).Where(i => i % 2 == 0).Select(i => Convert.ToByte(Guid.Parse("7D74F4BD-C74A-4431-862C-CCE884371592").ToString("N").Substring(i, 2), 16)).ToArray();

        /// <summary>A binaural pair advertising the company 0x0295 and the application brand.</summary>
        static MockData AddPair()
        {
            SimulatedBluetooth.Reset();
            // Reset sets the radio on without its broadcast; Plugin.BLE follows the broadcasts.
            SimulatedBluetooth.SetEnabled(false);
            SimulatedBluetooth.SetEnabled(true);
            SpinWait.SpinUntil(() => Plugin.BLE.CrossBluetoothLE.Current.IsOn, 2000);
            var data = new MockData();
            data.ConfigurationFile.BrandCode = (byte)AppData.ApplicationBrand;
            data.ConfigurationFile.ARCEnabled = 1;
            var record = new byte[] { 5, 0xFF, 0x95, 0x02, 0x01, (byte)AppData.ApplicationBrand, 17, 0x06 }.Concat(NonCrossService).ToArray();
            SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 0, data), data.MACAdressLeft, record);
            SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 1, data), data.MACAdressRight, record);
            return data;
        }

        /// <summary>A first start: no stored database or hearing system.</summary>
        static void Start()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            foreach (var file in new[] { "MellaTra_db.db", "Taltalin_MobileSDK_Telriria_HearingSystemRepository" })
                File.Delete(Path.Combine(folder, file));
            global::Taltalin.Droid.Taltalin.Init();
        }

        [Fact]
        public async Task ScanAndConnectABinauralPair()
        {
            Start();
            try
            {
                AddPair();
                var facade = Core.GetConnectionFacade();
                var scan = await facade.GetAllAvailableHearingSystemsAsync(new GetAvailableHearingSystemsArgs { ScanTimeoutInMs = 500 });
                Assert.Equal(GetAvailableHearingSystemsState.Success, scan.State);
                var system = Assert.Single(scan.AvailableHearingSystems);
                Assert.Equal("1000001", system.LeftHearingAid.SerialNumber);
                Assert.Equal("1000002", system.RightHearingAid.SerialNumber);

                var connected = await facade.ConnectAsync(system);
                Assert.Equal(ConnectionState.Connected, connected.State);
            }
            finally
            {
                global::Taltalin.Droid.Taltalin.TearDown();
            }
        }
    }
}
