/*
 * Tests SDKManager against the simulated Bluetooth radio: the scanner picking the maker that
 * claims a device, Init restoring a saved maker and its pairing, and forgetting a pairing,
 * including when the unbond broadcast arrives late and when Bluetooth has no device for the
 * address. The constructor runs before each test and resets the radio, the paired device and the
 * storage. Aid builds the advertising record of a simulated hearing aid, and Paired registers a
 * maker, saves its name under the manufacturer key and runs Init.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Host;
using Android.OS;
using Robotics.Mobile.Core.Bluetooth.LE;
using SdkManager;
using Xunit;

namespace Tests.SdkManager
{
    // SDKManager.Instance, the manufacturer registry and the simulated radio are shared.
    [Collection("Android host")]
    public class SdkManagerTests
    {
        /// <summary>
        /// The storage key under which the SDK keeps the saved manufacturer's name.
        /// </summary>
        private const string ManufacturerKey = "SDK_MANAGER_SAVED_MANUFACTURER_DATA";

        private static SDKManager Sdk => SDKManager.Instance;

        public SdkManagerTests()
        {
            // Each test starts with no simulated peripherals, no paired device and empty storage,
            // so Peripherals[0] is always the aid the test added.
            SimulatedBluetooth.Reset();
            Sdk.PairedDevice = null;
            Sdk.KeyValueStorageHandler = new MemoryStorage();
        }

        /// <summary>A hearing aid advertising a 128-bit service UUID and a manufacturer id.</summary>
        private static SimulatedPeripheral Aid(string address, Guid service, int companyId)
        {
            // The UUID's hex is turned into bytes and reversed, because advertising data writes
            // multi-byte values least significant byte first.
            var uuid = Convert.FromHexString(service.ToString("N"));
            Array.Reverse(uuid);
            // Each record starts with a length that counts its type byte and its data: 17 covers
            // the type and the 16 UUID bytes, and 3 covers the type and the company id's two
            // bytes, low byte first.
            var record = new List<byte> { 17, 0x07 };
            record.AddRange(uuid);
            record.AddRange(new byte[] { 3, 0xFF, (byte)companyId, (byte)(companyId >> 8) });
            return SimulatedBluetooth.Add(new SimulatedPeripheral(address, "HA") { ScanRecord = record.ToArray() });
        }

        /// <summary>A bonded hearing aid, its maker saved as the last one and the SDK started.</summary>
        private static async Task<TestManufacturer> Paired(string address, int companyId)
        {
            // Old is the device Init must restore for this maker.
            var maker = new TestManufacturer(companyId, Guid.NewGuid()) { Old = new TestHearingSystem(address) };
            Manufacturer.Register(maker);
            // Only colon-separated addresses get a simulated bonded peripheral; any other text
            // leaves Bluetooth with no device for the address.
            if (address.Contains(':'))
                Aid(address, Guid.NewGuid(), companyId).BondState = Bond.Bonded;
            // Saving the maker's name under the manufacturer key is what lets Init pick this
            // maker.
            Sdk.KeyValueStorageHandler.Save(ManufacturerKey, maker.NameKey);
            await Sdk.Init();
            return maker;
        }

        [Fact]
        public async Task ScannerFindsTheManufacturerRegisteredForADevicesServiceUuid()
        {
            var uuid = Guid.NewGuid();
            var maker = new TestManufacturer(0x0A01, uuid);
            Manufacturer.Register(maker);
            // The first advertises the service but no registered maker claims it.
            Aid("00:00:00:00:0A:01", uuid, 0x0A02);
            Aid("00:00:00:00:0A:02", uuid, 0x0A01);
            var found = new List<BleDevice>();
            // The completion sources turn the scanner's events into awaitable results;
            // TrySetResult keeps the first maker found if more devices arrive.
            var first = new TaskCompletionSource<Manufacturer>();
            var stopped = new TaskCompletionSource<bool>();
            Action<Manufacturer, BleDevice> onFound = (m, d) => { found.Add(d); first.TrySetResult(m); };
            Action onStopped = () => stopped.TrySetResult(true);
            var scanner = Sdk.ManufacturerScanner;
            scanner.OnDeviceDiscovered += onFound;
            scanner.OnStoppedScanning += onStopped;
            try
            {
                // stopOnFirst stops the scan after the first claimed device, which the stopped
                // event and the final state confirm.
                scanner.Start(stopOnFirst: true);

                Assert.Same(maker, await first.Task.WaitAsync(TimeSpan.FromSeconds(5)));
                await stopped.Task.WaitAsync(TimeSpan.FromSeconds(5));
            }
            finally
            {
                // The scanner is shared through SDKManager.Instance, so the handlers are removed
                // even when a wait times out.
                scanner.OnDeviceDiscovered -= onFound;
                scanner.OnStoppedScanning -= onStopped;
            }
            // Only the device carrying this maker's company id may be reported.
            Assert.Equal("00:00:00:00:0A:02", Assert.Single(found).NativeDevice.ToString());
            Assert.Equal(MfiState.NoMfi, found[0].MfiState);
            Assert.Equal(ManufacturerScannerState.ScanningStopped, scanner.State);
            Assert.False(Adapter.Current.IsScanning);
        }

        [Fact]
        public async Task InitRestoresTheSavedManufacturerAndItsPairedDevice()
        {
            var maker = await Paired("00:00:00:00:0A:03", 0x0A03);

            Assert.Same(maker, Sdk.Manufacturer);
            Assert.Same(maker.Old, Sdk.PairedDevice);
            // Init must call the restored maker's Init once.
            Assert.Equal(1, maker.Inits);
        }

        [Fact]
        public async Task ForgetUnbondsThePairedHearingAidAndReportsIt()
        {
            var maker = await Paired("00:00:00:00:0A:04", 0x0A04);
            var forgotten = false;
            Sdk.OnPairedDeviceForgotten += () => forgotten = true;

            // After the forget, the simulated peripheral must be unbonded, the maker and the event
            // notified, and the saved name gone, so Load gives null.
            var tutorial = await Sdk.ForgetPairedDeviceAsync();

            Assert.Equal(TutorialForget.HaFromSettingsTutorial, tutorial);
            Assert.Equal(Bond.None, SimulatedBluetooth.Peripherals[0].BondState);
            Assert.True(maker.Forgotten && forgotten);
            Assert.Null(Sdk.PairedDevice);
            Assert.Null(Sdk.KeyValueStorageHandler.Load(ManufacturerKey));
        }

        [Fact]
        public async Task UnbondBroadcastTooLateLeavesTheResultToTheBondState()
        {
            await Paired("00:00:00:00:0A:05", 0x0A05);
            // The main thread is busy until the forget returns, so the bond-state broadcast misses
            // the one-second wait.
            var busy = new ManualResetEventSlim();
            // Blocking the main looper keeps the bond-state broadcast from being handled while the
            // forget waits.
            new Handler(Looper.MainLooper).Post(() => busy.Wait());
            // The wait counts its second on this clock, which is coarser than a Stopwatch.
            var start = System.Environment.TickCount64;

            var tutorial = await Sdk.ForgetPairedDeviceAsync();
            // The main thread is released only after the forget has returned.
            busy.Set();

            // At least 1000 ms elapsed shows the forget waited its full second without the
            // broadcast; the result must then come from the bond state, which is already None.
            Assert.True(System.Environment.TickCount64 - start >= 1000);
            Assert.Equal(TutorialForget.HaFromSettingsTutorial, tutorial);
            Assert.Equal(Bond.None, SimulatedBluetooth.Peripherals[0].BondState);
        }

        [Fact]
        public async Task ForgetOfAnAddressBluetoothCannotFindReportsFailure()
        {
            await Paired("not an address", 0x0A06);

            // With no peripheral for this address the forget reports CloseAppTutorial instead of
            // the settings tutorial.
            Assert.Equal(TutorialForget.CloseAppTutorial, await Sdk.ForgetPairedDeviceAsync());
        }
    }
}
