using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Host;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Device;
using Plugin.BLE;
using Plugin.BLE.Android;
using Xunit;

namespace Tests.BluetoothLECore
{
    /// <summary>
    /// The BLE layer on the Android stand-in's radio, with the project's mock hearing instruments
    /// in range as a binaural pair.
    /// </summary>
    [Collection("Android host")]
    public class PairingTests
    {
        // Taltalin's company identifier and the MFi service, as the hearing instruments advertise them.
        internal static readonly byte[] Advertisement = new byte[] { 3, 0xFF, 0x95, 0x02, 17, 0x06 }
            .Concat(Convert.FromHexString("7D74F4BDC74A4431862CCCE884371592")).ToArray();

        private static SimulatedPeripheral AddPair(MockData data)
        {
            SimulatedBluetooth.Reset();
            SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 1, data), data.MACAdressRight, Advertisement);
            return SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 0, data), data.MACAdressLeft, Advertisement);
        }

        /// <summary>
        /// A refused read comes back as a BluetoothLeException, and a hearing instrument leaving
        /// the range is reported as an RF disconnection.
        /// </summary>
        [Fact]
        public async Task FailedReadAndLostLinkAreReported()
        {
            var data = new MockData();
            var left = AddPair(data);
            var adapter = new BleAdapter();
            var disconnected = new TaskCompletionSource<EnumBleConnectionState>();
            adapter.RegisterConnectionState((hi, state) => { if (state == EnumBleConnectionState.RfModeDisconnected) disconnected.TrySetResult(state); });
            try
            {
                var hi = await CrossBluetoothLE.Current.Adapter.ConnectToKnownDeviceAsync(Guid.Parse("00000000-0000-0000-0000-" + data.MACAdressLeft.Replace(":", "")));
                var service = await adapter.GetService(hi, "0000180A-0000-1000-8000-00805F9B34FB");
                var firmware = await adapter.GetCharacteristic(service, "00002A26-0000-1000-8000-00805F9B34FB");
                Assert.Equal("5.0", System.Text.Encoding.UTF8.GetString(await adapter.Read(firmware)));

                left.NextRequestStatus = GattStatus.ReadNotPermitted;
                await Assert.ThrowsAsync<BluetoothLeException>(() => adapter.Read(firmware));

                left.InRange = false;
                Assert.Same(disconnected.Task, await Task.WhenAny(disconnected.Task, Task.Delay(5000)));
                Assert.False(adapter.IsDeviceConnected(hi));
            }
            finally
            {
                adapter.UnRegisterConnectionState();
                SimulatedBluetooth.Reset();
            }
        }
    }
}
