using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using Autofac;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Device;
using Foundation.Core.BusinessLayer.Configuration;
using Plugin.BLE.Android;
using SdkManager;
using Taltalin.Sdk;
using Tests.SdkManager;
using Xunit;
using Core = Taltalin.Core.Common.Taltalin;
using Droid = Taltalin.Droid.Taltalin;

namespace Tests.TaltalinSdk
{
    // The SDK manager, the Taltalin container and the simulated radio are shared.
    [Collection("Android host")]
    public class TaltalinTests : IDisposable
    {
        static SDKManager Sdk => SDKManager.Instance;
        static readonly Guid Crc = Guid.Parse("8B823656-0F0C-40BB-B422-3770FA72A864");

        readonly MockData _data = new MockData();
        readonly SimulatedPeripheral[] _aids = new SimulatedPeripheral[2];
        TaltalinManufacturer _maker;

        /// <summary>
        /// A first start of the app beside a binaural pair of the app's brand (Telriria), which
        /// advertises the company 0x0295, the MFi service and the hearing instrument service.
        /// </summary>
        public TaltalinTests()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            foreach (var file in new[] { "MellaTra_db.db", "Taltalin_MobileSDK_Telriria_HearingSystemRepository" })
                File.Delete(Path.Combine(folder, file));
            SimulatedBluetooth.Reset();
            // Reset sets the radio on without its broadcast; Plugin.BLE follows the broadcasts.
            SimulatedBluetooth.SetEnabled(false);
            SimulatedBluetooth.SetEnabled(true);
            SpinWait.SpinUntil(() => Plugin.BLE.CrossBluetoothLE.Current.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.On, 2000);
            _data.ConfigurationFile.BrandCode = (byte)EnumBrand.Telriria;
            _data.ConfigurationFile.ARCEnabled = 1;
            _data.ConfigurationFile.IntelliLookAvailable = 1;
            var mfi = Convert.FromHexString("7D74F4BDC74A4431862CCCE884371592");
            var hiService = Convert.FromHexString("8B8215720F0C40BBB4223770FA72A864").Reverse();
            var record = new byte[] { 5, 0xFF, 0x95, 0x02, 0x01, (byte)EnumBrand.Telriria, 17, 0x07 }.Concat(hiService)
                .Concat(new byte[] { 17, 0x06 }).Concat(mfi).ToArray();
            _aids[0] = SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 0, _data), _data.MACAdressLeft, record);
            _aids[1] = SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 1, _data), _data.MACAdressRight, record);
            Sdk.PairedDevice = null;
            Sdk.KeyValueStorageHandler = new MemoryStorage();
        }

        public void Dispose()
        {
            Droid.TearDown();
            Sdk.PairedDevice = null;
        }

        async Task Start()
        {
            _maker = new TaltalinManufacturer(Brand.Telriria);
            await Sdk.SelectManufacturer(_maker);
        }

        /// <summary>Finds the pair with a short scan and pairs it through the manufacturer's pairer.</summary>
        async Task<(TaltalinHearingSystem system, PairingState state)> Pair()
        {
            var scan = await Core.GetConnectionFacade().GetAllAvailableHearingSystemsAsync(new Taltalin.Core.Connection.GetAvailableHearingSystemsArgs { ScanTimeoutInMs = 500 });
            var system = new TaltalinHearingSystem(scan.AvailableHearingSystems.Single());
            var done = new TaskCompletionSource<PairingState>();
            _maker.DevicePairer.OnPairingStateChanged += s =>
            {
                if (s != PairingState.Pairing)
                    done.TrySetResult(s);
            };
            _maker.DevicePairer.Pair(system);
            return (system, await done.Task.WaitAsync(TimeSpan.FromSeconds(20)));
        }

        /// <summary>Pairs and connects, as the app does after pairing.</summary>
        async Task<TaltalinHearingSystem> Connected()
        {
            var (system, state) = await Pair();
            Assert.Equal(PairingState.PairingSuccess, state);
            system.Connect();
            Assert.True(SpinWait.SpinUntil(() => system.ConnectionState == ConnectionState.Connected && system.Programs.Count > 0, 5000));
            return system;
        }

        /// <summary>What the left hearing aid reports now, read from it.</summary>
        static async Task<BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo.UserControl> LeftAid()
        {
            var info = await AutofacContainer.IoCContainer.Resolve<IActiveProgramInfoManager>().ReadActiveProgramInfo();
            return info[EnumEarSide.Left].UserControl;
        }

        [Fact]
        public async Task RegisteredAtStartTheBrandInitsTheCoreAndClaimsItsAids()
        {
            TaltalinManufacturer.Register(Brand.Telriria);
            var maker = Manufacturer.GetManufacturer("TALTALIN");
            maker.HasInited = false;
            Sdk.KeyValueStorageHandler.Save("SDK_MANAGER_SAVED_MANUFACTURER_DATA", "TALTALIN");

            await Sdk.Init();

            Assert.Same(maker, Sdk.Manufacturer);
            Assert.Equal(Taltalin.Core.Devices.Brand.Telriria, Core.GetBrand());
            var claimed = new TaskCompletionSource<Manufacturer>();
            Action<Manufacturer, BleDevice> onFound = (m, d) => claimed.TrySetResult(m);
            Sdk.ManufacturerScanner.OnDeviceDiscovered += onFound;
            try
            {
                Sdk.ManufacturerScanner.Start(stopOnFirst: true);
                Assert.Same(maker, await claimed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                Sdk.ManufacturerScanner.OnDeviceDiscovered -= onFound;
            }
        }

        [Fact]
        public async Task VolumeProgramTrebleAndIntelliZoomReachTheHearingAids()
        {
            await Start();
            var system = await Connected();

            system.LeftVolume = 3;
            system.ActiveProgram = system.Programs[1];
            system.ActiveProgram.BassMiddleTrebleVolume.Update(0, 0, 0);
            system.SetSpatial360();
            await Task.Delay(300);

            var aid = await LeftAid();
            // Volume 3 of 10 is step 5 of the aid's 16.
            Assert.Equal(5, aid.CurrentVcPosition);
            Assert.Equal(1, aid.CurrentProgram);
            Assert.NotEqual(7, aid.SoundBalance);
            Assert.Equal(system.IntelliZoom360, aid.IntelliZoom);
        }

        [Fact]
        public async Task BatteryAndDeviceInfoComeFromTheHearingAids()
        {
            _aids[1].Find(Guid.Parse("00002A19-0000-1000-8000-00805F9B34FB")).Value = new byte[] { 40 };
            await Start();
            var system = await Connected();

            Assert.True(SpinWait.SpinUntil(() => system.RightBatteryInfo.LevelPercentage == 40, 2000));
            Assert.Equal(80, system.LeftBatteryInfo.LevelPercentage);
            Assert.Equal("5.0", system.Info.FirmwareRevisionLeft);
            Assert.Equal("1000002", system.Info.SerialNumberRight);
            Assert.Equal("D10", system.Info.ModelNumber);
        }

        [Fact]
        public async Task ARestartRestoresTheStoredPairAndForgetDropsIt()
        {
            await Start();
            await Connected();
            Droid.TearDown();
            Sdk.PairedDevice = null;
            await Start();

            var restored = (TaltalinHearingSystem)_maker.OldPairedDevice;
            Assert.Equal("1000001", restored.HearingSystem.LeftHearingAid.SerialNumber);
            Assert.Equal("1000002", restored.HearingSystem.RightHearingAid.SerialNumber);
            restored.Connect();
            Assert.True(SpinWait.SpinUntil(() => restored.ConnectionState == ConnectionState.Connected, 5000));

            Sdk.PairedDevice = restored;
            await Sdk.ForgetPairedDeviceAsync();

            Assert.Null(Sdk.PairedDevice);
            Assert.Null(_maker.OldPairedDevice);
        }

        [Fact]
        public async Task ALostConnectionDisconnectsAndTheSystemReconnects()
        {
            await Start();
            var system = await Connected();

            SimulatedBluetooth.SetEnabled(false);
            // The SDK reports a lost connection as Unknown.
            Assert.True(SpinWait.SpinUntil(() => !system.IsConnected && system.ConnectionState == ConnectionState.Unknown, 5000));

            SimulatedBluetooth.SetEnabled(true);
            SpinWait.SpinUntil(() => Plugin.BLE.CrossBluetoothLE.Current.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.On, 2000);
            system.Connect();
            Assert.True(SpinWait.SpinUntil(() => system.ConnectionState == ConnectionState.Connected, 5000));
        }

        [Fact]
        public async Task PairingFailsWhenAnAidRefusesTheBond()
        {
            await Start();
            AutofacContainer.IoCContainer.Resolve<Taltalin.Core.Bluetooth.Bonding.IBondingManager>().SetBondingTimeout(500);
            _aids[0].AcceptsBond = false;

            Assert.Equal(PairingState.PairingFailed, (await Pair()).state);
            Assert.Null(Sdk.PairedDevice);
        }

        [Fact]
        public async Task PairingFailsWhenAnAidsChecksumDiffersFromItsConfiguration()
        {
            await Start();
            _aids[0].Find(Crc).Value = new byte[] { 0, 0, 1 };

            Assert.Equal(PairingState.PairingFailed, (await Pair()).state);
        }

        [Fact]
        public async Task AChangedChecksumShowsTheConfigurationChanged()
        {
            await Start();
            var system = await Connected();
            var information = (Taltalin.Core.Configuration.HearingSystemInformationManager)Core.GetHearingSystemInformationManager();
            Assert.False(await information.CheckHearingSystemInformationChanged(system.HearingSystem));

            _aids[1].Find(Crc).Value = new byte[] { 0, 0, 1 };

            Assert.True(await information.CheckHearingSystemInformationChanged(system.HearingSystem));
        }

        [Fact]
        public async Task ScanAndPairABinauralPair()
        {
            await Start();
            var scanner = _maker.DeviceScanner;
            var found = new TaskCompletionSource<IHearingSystem>();
            scanner.OnHearingSystemDiscovered += s => found.TrySetResult(s);
            scanner.Start();
            var system = (TaltalinHearingSystem)await found.Task.WaitAsync(TimeSpan.FromSeconds(20));
            scanner.Stop();
            Assert.True(system.HasLeft && system.HasRight);

            var paired = new TaskCompletionSource<PairingState>();
            _maker.DevicePairer.OnPairingStateChanged += s => { if (s != PairingState.Pairing) paired.TrySetResult(s); };
            _maker.DevicePairer.Pair(system);

            Assert.Equal(PairingState.PairingSuccess, await paired.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            Assert.Same(system, Sdk.PairedDevice);
            Assert.True(system.IsConnected);
        }
    }
}
