using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Robotics.Mobile.Core.Bluetooth.LE;
using SdkManager;
using Xunit;

namespace Tests.SdkManager
{
    // BaseSDKManager.Instance and the manufacturer registry are shared, so these run one at a time.
    [Collection("SdkManager")]
    public class SdkManagerTests
    {
        private const string ManufacturerKey = "SDK_MANAGER_SAVED_MANUFACTURER_DATA";

        class TestSdkManager : BaseSDKManager
        {
            public readonly Adapter Adapter = new Adapter();
            public List<string> Removed;
            private ManufacturerScanner Scanner;
            protected override Task PlatformInit() => Task.CompletedTask;
            protected override IAdapter BleAdapter => Adapter;
            public override ManufacturerScanner ManufacturerScanner => Scanner ?? (Scanner = new TestScanner(BleAdapter));
            protected internal override Task<bool> RemoveHaFromSettings(List<string> addresses)
            {
                Removed = addresses;
                return Task.FromResult(true);
            }
        }

        [Fact]
        public async Task ScannerFindsTheManufacturerRegisteredForADevicesServiceUuid()
        {
            var uuid = Guid.NewGuid();
            var maker = new TestManufacturer(uuid);
            Manufacturer.Register(maker);
            var sdk = new TestSdkManager();
            sdk.Adapter.Devices = () => new IDevice[]
            {
                new SimulatedDevice { Name = "Other", ServiceUuid = Guid.NewGuid(), NativeDevice = "00:00:00:00:00:01" },
                new SimulatedDevice { Name = "HA", ServiceUuid = uuid, NativeDevice = "00:11:22:33:44:55" },
            };
            var found = new TaskCompletionSource<(Manufacturer, BleDevice)>();
            var stopped = new TaskCompletionSource<bool>();
            sdk.ManufacturerScanner.OnDeviceDiscovered += (m, d) => found.TrySetResult((m, d));
            sdk.ManufacturerScanner.OnStoppedScanning += () => stopped.TrySetResult(true);

            sdk.ManufacturerScanner.Start(stopOnFirst: true);

            var (manufacturer, device) = await found.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Same(maker, manufacturer);
            Assert.Equal("HA", device.Name);
            Assert.Equal(MfiState.NoMfi, device.MfiState);
            await stopped.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Equal(ManufacturerScannerState.ScanningStopped, sdk.ManufacturerScanner.State);
            Assert.False(sdk.Adapter.IsScanning);
        }

        [Fact]
        public void DeviceNoManufacturerClaimsHasNone()
        {
            var device = BleDevice.From(new SimulatedDevice { ServiceUuid = Guid.NewGuid(), ManufacturerId = 1 });

            Assert.Null(device.Manufacturer);
            Assert.Equal(MfiState.NoMfi, device.MfiState);
        }

        [Fact]
        public async Task InitRestoresTheSavedManufacturerAndItsPairedDevice()
        {
            var maker = new TestManufacturer(Guid.NewGuid()) { Old = new TestHearingSystem() };
            Manufacturer.Register(maker);
            var storage = new MemoryStorage();
            storage.Save(ManufacturerKey, maker.NameKey);
            var sdk = new TestSdkManager { KeyValueStorageHandler = storage };

            await sdk.Init();

            Assert.Same(maker, sdk.Manufacturer);
            Assert.Same(maker.Old, sdk.PairedDevice);
            Assert.Equal(1, maker.Inits);
        }

        [Fact]
        public async Task InitWithNothingSavedSelectsNothing()
        {
            var sdk = new TestSdkManager { KeyValueStorageHandler = new MemoryStorage() };

            await sdk.Init();

            Assert.Null(sdk.Manufacturer);
            Assert.Null(sdk.PairedDevice);
        }

        [Fact]
        public async Task ForgetRemovesThePairedDeviceFromSettingsAndClearsTheSelection()
        {
            var maker = new TestManufacturer(Guid.NewGuid());
            Manufacturer.Register(maker);
            var storage = new MemoryStorage();
            var sdk = new TestSdkManager { KeyValueStorageHandler = storage };
            await sdk.SelectManufacturer(maker);
            sdk.PairedDevice = new TestHearingSystem();
            var forgotten = false;
            sdk.OnPairedDeviceForgotten += () => forgotten = true;

            var tutorial = await sdk.ForgetPairedDeviceAsync();

            Assert.Equal(TutorialForget.HaFromSettingsTutorial, tutorial);
            Assert.Equal(new[] { "00:11:22:33:44:55" }, sdk.Removed);
            Assert.True(maker.Forgotten && forgotten);
            Assert.Null(sdk.PairedDevice);
            Assert.Null(sdk.Manufacturer);
            Assert.Null(storage.Load(ManufacturerKey));
        }
    }
}
