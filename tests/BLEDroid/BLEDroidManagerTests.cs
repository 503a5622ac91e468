/*
 * Runs the Android BLE manager against the Android host's simulated Bluetooth. Each test first
 * resets the simulation, adds one simulated hearing aid and scans for the GN service. It then
 * connects and discovers a service and a characteristic before reading, writing, bonding or
 * turning Bluetooth off. The simulated peripherals and the SDK level are static, so the tests run
 * in the Android host collection. A test that changes that state sets it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Host;
using BLE;
using BLE.Droid;
using Xunit;

namespace Tests.BLEDroid
{
    [Collection("Android host")]
    public class BLEDroidManagerTests
    {
        /// <summary>
        /// The first device reported by the scan completes the task, and any later reports are
        /// ignored. The scan is stopped whether or not a device turned up within the five seconds.
        /// </summary>
        static async Task<(IBLEManager manager, IBLEDevice aid)> FindHearingAid(HearingAidSettings settings)
        {
            SimulatedBluetooth.Reset();
            SimulatedHearingAid.Add(settings);
            var manager = (IBLEManager)await new BLEDroidManagerFactory(Android.App.Application.Context).CreateInstance();
            var found = new TaskCompletionSource<IBLEDevice>();
            manager.StartScanning((device, advertisement, rssi) => found.TrySetResult(device), new List<Guid> { SimulatedHearingAid.GNService });
            await Task.WhenAny(found.Task, Task.Delay(5000));
            manager.StopScanning();
            return (manager, found.Task.Result);
        }

        /// <summary>
        /// Asks for one service and one characteristic and takes index 0 of each result, so each
        /// list must hold the match.
        /// </summary>
        static async Task<IBLECharacteristics> Characteristic(IBLEDevice aid, Guid service, Guid uuid)
        {
            var services = await aid.DiscoverServices(new List<Guid> { service });
            return (await services[0].DiscoverCharacteristics(new List<Guid> { uuid }))[0];
        }

        [Fact]
        public async Task ScanFindsTheHearingAidAndReadsItsBattery()
        {
            var (_, aid) = await FindHearingAid(new HearingAidSettings { Name = "Left aid", BatteryLevel = 77 });
            Assert.Equal("Left aid", aid.Name);

            Assert.Equal(BLEDeviceState.Connected, await aid.Connect(5000));
            var battery = await Characteristic(aid, SimulatedHearingAid.BatteryService, SimulatedHearingAid.BatteryLevel);

            Assert.Equal(BLEStatusCode.SUCCESS, await battery.Read());
            Assert.Equal(new byte[] { 77 }, battery.Data);
            // Asking for 500 returns 185, so the result is what the peripheral agrees to, not the
            // size requested.
            Assert.Equal(185u, await aid.RequestMTU(500));
        }

        [Fact]
        public async Task WrittenVolumeComesBackAsNotification()
        {
            var (_, aid) = await FindHearingAid(new HearingAidSettings());
            var peripheral = SimulatedBluetooth.Peripherals[0];
            // The peripheral echoes every write back as a notification of the same characteristic,
            // so the change event receives the value written.
            peripheral.Written += (c, value) => peripheral.Notify(c.Uuid, value);
            await aid.Connect(5000);
            var volume = await Characteristic(aid, SimulatedHearingAid.GNService, SimulatedHearingAid.MicAttenuation);
            var changed = new TaskCompletionSource<byte[]>();
            volume.OnCharacteristicChanged += c => changed.TrySetResult(c.Data);

            await volume.Write(new byte[] { 7 });

            // WhenAny returning the change task means the notification came before the five-second
            // delay ran out.
            Assert.Same(changed.Task, await Task.WhenAny(changed.Task, Task.Delay(5000)));
            Assert.Equal(new byte[] { 7 }, changed.Task.Result);
            Assert.Equal(new byte[] { 7 }, peripheral.Find(SimulatedHearingAid.MicAttenuation).Value);
        }

        [Fact]
        public async Task QueuedWritesOnOneCharacteristicEachSendTheirOwnData()
        {
            var (_, aid) = await FindHearingAid(new HearingAidSettings());
            var peripheral = SimulatedBluetooth.Peripherals[0];
            var written = new List<byte>();
            var allWritten = new TaskCompletionSource<bool>();
            // Writes arrive through the peripheral's callback, which need not run on the test
            // thread, so the list is locked. The third write completes the wait.
            peripheral.Written += (c, value) => { lock (written) { written.Add(value[0]); if (written.Count == 3) allWritten.TrySetResult(true); } };
            await aid.Connect(5000);
            var volume = await Characteristic(aid, SimulatedHearingAid.GNService, SimulatedHearingAid.MicAttenuation);

            // None of the writes is awaited, so all three are queued together on the same
            // characteristic.
            _ = volume.Write(new byte[] { 1 });
            _ = volume.Write(new byte[] { 2 });
            _ = volume.Write(new byte[] { 3 });

            Assert.Same(allWritten.Task, await Task.WhenAny(allWritten.Task, Task.Delay(5000)));
            // Order 1, 2, 3 shows that each queued write sent its own data, in the order it was
            // queued.
            Assert.Equal(new byte[] { 1, 2, 3 }, written);
        }

        [Fact]
        public async Task OnAndroid5TheLeConnectionIsReachedByReflection()
        {
            var (_, aid) = await FindHearingAid(new HearingAidSettings());
            // With the SDK level set to LollipopMr1, Connect must reach the connection through
            // reflection. The finally block sets the level to Q again for the tests that follow.
            Android.OS.Build.VERSION.SdkInt = Android.OS.BuildVersionCodes.LollipopMr1;
            try
            {
                Assert.Equal(BLEDeviceState.Connected, await aid.Connect(5000));
            }
            finally
            {
                Android.OS.Build.VERSION.SdkInt = Android.OS.BuildVersionCodes.Q;
            }
        }

        [Fact]
        public async Task BondIsMadeThroughTheBondStateBroadcast()
        {
            var (_, aid) = await FindHearingAid(new HearingAidSettings());
            await aid.Connect(5000);

            Assert.Equal(BLEBondState.Bonded, await aid.CreateBond());
            // Both the app-side result and the peripheral's bond state must show the bond.
            Assert.Equal(Bond.Bonded, SimulatedBluetooth.Peripherals[0].BondState);
        }

        [Fact]
        public async Task WithBluetoothOffNothingConnects()
        {
            var (manager, aid) = await FindHearingAid(new HearingAidSettings());
            // Bluetooth is turned off after the scan, so the device object exists but connecting
            // must fail.
            SimulatedBluetooth.SetEnabled(false);

            Assert.Equal(BLEState.Off, manager.State);
            Assert.Equal(BLEDeviceState.Disconnected, await aid.Connect(500));
            // The reset keeps the disabled Bluetooth from carrying into later tests.
            SimulatedBluetooth.Reset();
        }

        [Fact]
        public async Task ReadRefusedByTheHearingAidFails()
        {
            var (_, aid) = await FindHearingAid(new HearingAidSettings());
            await aid.Connect(5000);
            var passcode = await Characteristic(aid, SimulatedHearingAid.GNService, SimulatedHearingAid.Passcode);

            // The simulated aid refuses reads of the passcode, so Read must throw a
            // BLEDeviceException or a type derived from it.
            await Assert.ThrowsAnyAsync<BLEDeviceException>(() => passcode.Read());
        }
    }
}
