/*
 * Integration tests drive the brand's hearing-aid SDK through the SDK manager, against two mock
 * hearing aids on the simulated Bluetooth radio. Each test gets a fresh instance. The constructor
 * points HOME at a new temporary folder, resets the radio, adds a left and a right aid backed by
 * one MockData, and clears the manager's pair and storage. Dispose disconnects, tears the SDK down
 * and restores HOME. Tests call Start first, then Scanned, Pair or Connected, which build on one
 * another in that order: scan, then bond, then connect. LeftAid polls what the left aid reports.
 */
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
using Foundation.Core.BusinessLayer.DBManager;
using Plugin.BLE.Android;
using SdkManager;
using Taltalin.Sdk;
using Tests.SdkManager;
using Xunit;
using Core = Taltalin.Core.Common.Taltalin;
using Droid = Taltalin.Droid.Taltalin;

namespace Tests.TaltalinSdk
{
    // The SDK manager, the shared container and the simulated radio are used, so it runs alone.
    [Collection("BLE pairing")]
    public class TaltalinTests : IDisposable
    {
        /// <summary>
        /// The manager is a process-wide singleton, so whatever a test sets on it stays for the
        /// next test unless the constructor or Dispose clears it.
        /// </summary>
        static SDKManager Sdk => SDKManager.Instance;
        /// <summary>
        /// Expression-bodied, so it asks the core again on each access and follows whichever core
        /// the current Start set up.
        /// </summary>
        static Taltalin.Core.Configuration.HearingSystemInformationManager Information =>
            (Taltalin.Core.Configuration.HearingSystemInformationManager)Core.GetHearingSystemInformationManager();
        /// <summary>
        /// Id of the characteristic that the checksum tests overwrite on one aid, so that its value
        /// no longer matches the configuration.
        /// </summary>
        static readonly Guid Crc = Guid.Parse("8B823656-0F0C-40BB-B422-3770FA72A864");

        /// <summary>
        /// Read before the constructor replaces HOME, so that Dispose can put the user's value
        /// back.
        /// </summary>
        readonly string _userHome = Environment.GetEnvironmentVariable("HOME");
        /// <summary>
        /// A new GUID in "N" form (32 hex digits, no hyphens) gives each instance its own folder
        /// for the database, the log and the stored pair.
        /// </summary>
        readonly string _home = Path.Combine(Path.GetTempPath(), "taltalin-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both mock devices share this one MockData, so a change made to it later in a test is
        /// seen by both aids.
        /// </summary>
        readonly MockData _data = new MockData();
        /// <summary>
        /// Index 0 is the left aid and index 1 the right, matching the side numbers and MAC
        /// addresses used when they are added.
        /// </summary>
        readonly SimulatedPeripheral[] _aids = new SimulatedPeripheral[2];
        /// <summary>
        /// Set only by Start. Pair, Connected and the scanner tests dereference it, so each of them
        /// needs Start to have run first.
        /// </summary>
        TaltalinManufacturer _maker;

        /// <summary>
        /// A first start of the app beside a binaural pair of the app's brand (Telriria), which
        /// advertises the company 0x0295, the MFi service and the hearing instrument service.
        /// </summary>
        public TaltalinTests()
        {
            // Each test has its own Documents folder (database, log, stored pair): the database
            // connections of an earlier start are not all closed by its teardown.
            Directory.CreateDirectory(Path.Combine(_home, "Documents"));
            // The Documents folder is created before HOME points at it, so the SDK finds its
            // folder in place when it starts.
            Environment.SetEnvironmentVariable("HOME", _home);
            SimulatedBluetooth.Reset();
            // Reset sets the radio on without its broadcast; Plugin.BLE follows the broadcasts.
            SimulatedBluetooth.SetEnabled(false);
            SimulatedBluetooth.SetEnabled(true);
            // Waits at most 5 s for Plugin.BLE to report the radio on. The result is not checked,
            // so a timeout goes on without failing here.
            SpinWait.SpinUntil(() => Plugin.BLE.CrossBluetoothLE.Current.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.On, 5000);
            // The configuration values are set before the aids are added, and both mocks read them
            // from the shared data.
            _data.ConfigurationFile.BrandCode = (byte)EnumBrand.Telriria;
            _data.ConfigurationFile.ARCEnabled = 1;
            _data.ConfigurationFile.IntelliLookAvailable = 1;
            var mfi = Convert.FromHexString("7D74F4BDC74A4431862CCCE884371592");
            // Reverse puts the 128-bit UUID in the little-endian byte order that Bluetooth
            // advertisements use; the MFi UUID is concatenated without reversal.
            var hiService = Convert.FromHexString("8B8215720F0C40BBB4223770FA72A864").Reverse();
            var record = new byte[] { 5, 0xFF, 0x95, 0x02, 0x01, (byte)EnumBrand.Telriria, 17, 0x07 }.Concat(hiService)
                .Concat(new byte[] { 17, 0x06 }).Concat(mfi).ToArray();
            // The second argument is the side (0 for left, 1 for right). Both aids advertise the
            // same record under their own MAC address.
            _aids[0] = SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 0, _data), _data.MACAdressLeft, record);
            _aids[1] = SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 1, _data), _data.MACAdressRight, record);
            // Drops any pair an earlier test left on the singleton. The in-memory storage starts
            // empty, so no stored manufacturer or pair carries over into Init.
            Sdk.PairedDevice = null;
            Sdk.KeyValueStorageHandler = new MemoryStorage();
        }

        public void Dispose()
        {
            // The app's listeners log a disconnection from the SDK's database, on the pool: the SDK goes down once they have heard it.
            if (Sdk.PairedDevice is TaltalinHearingSystem system && system.ConnectionState != ConnectionState.Disconnected)
            {
                // The waiter is set only on Disconnected. Its wait is capped at 10 s, so if the
                // event is missed the teardown is delayed but does not hang.
                var heard = new ManualResetEventSlim();
                system.OnConnectionStateChanged += (s, state) => { if (state == ConnectionState.Disconnected) heard.Set(); };
                system.Disconnect();
                heard.Wait(10000);
            }
            // Runs only after the listeners have heard the disconnection, or after the wait has
            // run out.
            Droid.TearDown();
            Sdk.PairedDevice = null;
            // HOME goes back to the user's value only after the SDK is down, so the SDK never
            // writes to the user's folder.
            Environment.SetEnvironmentVariable("HOME", _userHome);
            // The folder stays: the stored pair is kept in the folder of the first start.
            foreach (var file in Directory.GetFiles(Path.Combine(_home, "Documents"), "MellaTra*"))
                File.Delete(file);
        }

        /// <summary>
        /// A new manufacturer is built on each call, and selecting it starts the SDK. A second call
        /// under the same HOME sees the pair stored by the first, as the restart test relies on.
        /// </summary>
        async Task Start()
        {
            _maker = new TaltalinManufacturer(Brand.Telriria);
            await Sdk.SelectManufacturer(_maker);
        }

        /// <summary>The one hearing system a short scan finds.</summary>
        static async Task<Taltalin.Core.Devices.HearingSystem> Scanned()
        {
            // The scan lasts 500 ms. Single throws when the scan finds no system or more than one,
            // so the test fails unless both aids are grouped into one system.
            var scan = await Core.GetConnectionFacade().GetAllAvailableHearingSystemsAsync(new Taltalin.Core.Connection.GetAvailableHearingSystemsArgs { ScanTimeoutInMs = 500 });
            return scan.AvailableHearingSystems.Single();
        }

        /// <summary>Finds the pair with a short scan and pairs it through the manufacturer's pairer.</summary>
        async Task<(TaltalinHearingSystem system, PairingState state)> Pair()
        {
            // Wraps the core's system in the manager-level type that the pairer takes.
            var system = new TaltalinHearingSystem(await Scanned());
            var done = new TaskCompletionSource<PairingState>();
            // The first state other than Pairing completes the source. Later states do nothing,
            // because TrySetResult ignores a source that is already completed.
            _maker.DevicePairer.OnPairingStateChanged += s =>
            {
                if (s != PairingState.Pairing)
                    done.TrySetResult(s);
            };
            _maker.DevicePairer.Pair(system);
            // WaitAsync throws a TimeoutException after 20 s, which fails the calling test instead
            // of leaving it waiting.
            return (system, await done.Task.WaitAsync(TimeSpan.FromSeconds(20)));
        }

        /// <summary>Pairs and connects, as the app does after pairing.</summary>
        async Task<TaltalinHearingSystem> Connected()
        {
            var (system, state) = await Pair();
            Assert.Equal(PairingState.PairingSuccess, state);
            system.Connect();
            // Waits for programs as well as the connection, because callers index Programs right
            // after this returns.
            Assert.True(SpinWait.SpinUntil(() => system.ConnectionState == ConnectionState.Connected && system.Programs.Count > 0, 10000));
            return system;
        }

        /// <summary>What the left hearing aid reports, read from it until it shows what is awaited (10 s at most).</summary>
        static async Task<BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo.UserControl> LeftAid(
            Func<BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo.UserControl, bool> awaited)
        {
            // Reads at most 51 times, with 200 ms pauses between reads, so about 10 s. At i == 50
            // it returns the last reading even if it does not match, and the caller's assertions
            // then show the difference.
            for (var i = 0; ; i++)
            {
                // Reads both aids through the container's manager and keeps only the left side's
                // user control.
                var info = await AutofacContainer.IoCContainer.Resolve<IActiveProgramInfoManager>().ReadActiveProgramInfo();
                if (awaited(info[EnumEarSide.Left].UserControl) || i == 50)
                    return info[EnumEarSide.Left].UserControl;
                await Task.Delay(200);
            }
        }

        [Fact]
        public async Task RegisteredAtStartTheBrandInitsTheCoreAndClaimsItsAids()
        {
            // Register adds the manufacturer under its key. HasInited is then reset so that Init
            // has to start the core again, and the saved key makes Init pick this manufacturer.
            TaltalinManufacturer.Register(Brand.Telriria);
            var maker = Manufacturer.GetManufacturer("TALTALIN");
            maker.HasInited = false;
            Sdk.KeyValueStorageHandler.Save("SDK_MANAGER_SAVED_MANUFACTURER_DATA", "TALTALIN");

            await Sdk.Init();

            Assert.Same(maker, Sdk.Manufacturer);
            Assert.Equal(Taltalin.Core.Devices.Brand.Telriria, Core.GetBrand());
            // Completes with whichever manufacturer claims the first device found, which should be
            // the registered one.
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
                // Removed in finally so that the handler does not outlive the test on the shared
                // scanner.
                Sdk.ManufacturerScanner.OnDeviceDiscovered -= onFound;
            }
        }

        [Fact]
        public async Task VolumeProgramTrebleAndIntelliZoomReachTheHearingAids()
        {
            await Start();
            var system = await Connected();

            // Four changes are sent together and the assertions below check them on the aid
            // itself, not on the system object.
            system.LeftVolume = 3;
            system.ActiveProgram = system.Programs[1];
            system.ActiveProgram.BassMiddleTrebleVolume.Update(0, 0, 0);
            system.SetSpatial360();

            // Waits until the IntelliZoom, program 1 and a changed sound balance have all reached
            // the left aid.
            var aid = await LeftAid(a => a.IntelliZoom != 0 && a.CurrentProgram == 1 && a.SoundBalance != 7);
            // Volume 3 of 10 is step 5 of the aid's 16.
            Assert.Equal(5, aid.CurrentVcPosition);
            Assert.Equal(1, aid.CurrentProgram);
            Assert.NotEqual(7, aid.SoundBalance);
            Assert.Equal(system.IntelliZoom360, aid.IntelliZoom);
        }

        [Fact]
        public async Task AProgramNotInTheListReleasesAWaiterForTheProgramChange()
        {
            await Start();
            var system = await Connected();
            // The system drops its active program on each connection state short of connected.
            system._ActiveProgram = null;
            // The aids switch to program 2, which the pair's list (0 and 1) does not hold.
            _data.ActiveProgramInfo.CurrentProgram = 2;
            // The notification is delayed 300 ms so that Lock is already waiting when the aids
            // report the program change.
            _ = Task.Run(async () =>
            {
                await Task.Delay(300);
                // Each aid notifies the active-program characteristic with the bytes of the shared
                // data, in its FW5 form, which now name program 2.
                foreach (var aid in _aids)
                    aid.Notify(Guid.Parse("8B8225E0-0F0C-40BB-B422-3770FA72A864"), _data.ActiveProgramInfo.ToByteArrayFW5());
            });

            // Lock has to be released within 5 s by a change to a program that the list does not
            // hold.
            Assert.True(system.Lock(5000));
            // With no active program known, the streamer reads as unavailable.
            Assert.False(system.IsAdaptiveStreamerAvailable);
        }

        [Fact]
        public async Task TheSystemsTinnitusMaskerIsStoredAndLeavesTheStoredVolume()
        {
            await Start();
            var system = await Connected();
            var config = AutofacContainer.IoCContainer.Resolve<IFoundationConfigurationManager>();
            var programs = AutofacContainer.IoCContainer.Resolve<IProgramManager>();
            // The stored program before the masker is set, kept to compare its volumes afterwards.
            var before = programs.GetProgram(config.CurrentProgram);

            Core.GetSoundManager().SetTinnitusMaskerOnHearingSystem(system.HearingSystem, 5);

            var stored = programs.GetProgram(config.CurrentProgram);
            // Setting the masker on the system stores the same value, 5, for both sides.
            Assert.Equal((5, 5), (stored.TinnitusValueLeft, stored.TinnitusValueRight));
            Assert.Equal((before.VcValueLeft, before.VcValueRight), (stored.VcValueLeft, stored.VcValueRight));
        }

        [Fact]
        public async Task BatteryAndDeviceInfoComeFromTheHearingAids()
        {
            // Sets the right aid's standard Battery Level characteristic to 40 before the
            // connection, while the left aid keeps the mock's default.
            _aids[1].Find(Guid.Parse("00002A19-0000-1000-8000-00805F9B34FB")).Value = new byte[] { 40 };
            await Start();
            var system = await Connected();

            // Waits, because the right level may arrive after the connection.
            Assert.True(SpinWait.SpinUntil(() => system.RightBatteryInfo.LevelPercentage == 40, 5000));
            Assert.Equal(80, system.LeftBatteryInfo.LevelPercentage);
            // The firmware revision, serial number and model are the mock data's defaults.
            Assert.Equal("5.0", system.Info.FirmwareRevisionLeft);
            Assert.Equal("1000002", system.Info.SerialNumberRight);
            Assert.Equal("D10", system.Info.ModelNumber);
        }

        [Fact]
        public async Task ARestartRestoresTheStoredPairAndForgetDropsIt()
        {
            await Start();
            await Connected();
            // Tearing the SDK down and clearing the pair acts as an app restart. HOME is
            // unchanged, so the second Start finds the stored pair.
            Droid.TearDown();
            Sdk.PairedDevice = null;
            await Start();

            // The restored pair is offered as the old paired device; the manager's PairedDevice
            // stays null.
            var restored = (TaltalinHearingSystem)_maker.OldPairedDevice;
            Assert.Equal("1000001", restored.HearingSystem.LeftHearingAid.SerialNumber);
            Assert.Equal("1000002", restored.HearingSystem.RightHearingAid.SerialNumber);
            restored.Connect();
            Assert.True(SpinWait.SpinUntil(() => restored.ConnectionState == ConnectionState.Connected, 10000));

            // ForgetPairedDeviceAsync works on the manager's PairedDevice, so the restored pair is
            // set there first.
            Sdk.PairedDevice = restored;
            await Sdk.ForgetPairedDeviceAsync();

            Assert.Null(Sdk.PairedDevice);
            Assert.Null(_maker.OldPairedDevice);
        }

        [Fact]
        public async Task WhileOnlyTheLeftAidIsConnectedOnlyTheLeftSideReadsConnected()
        {
            await Start();
            var system = new TaltalinHearingSystem(await Scanned());
            var sides = new TaskCompletionSource<(bool left, bool right)>();
            // The left aid is connected first.
            Action<Taltalin.Core.Connection.ConnectionStateChangedArgs> onState = a =>
            {
                // Both sides are read inside the callback, at the moment ConnectedLeft is
                // reported, before the right aid can join.
                if (a.State == Taltalin.Core.Connection.ConnectionState.ConnectedLeft)
                    sides.TrySetResult((system.IsLeftConnected, system.IsRightConnected));
            };
            Core.GetConnectionFacade().RegisterForConnectionStatusChanged(onState);
            var paired = new TaskCompletionSource<PairingState>();
            _maker.DevicePairer.OnPairingStateChanged += s => { if (s != PairingState.Pairing) paired.TrySetResult(s); };
            _maker.DevicePairer.Pair(system);

            Assert.Equal((true, false), await sides.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            Assert.Equal(PairingState.PairingSuccess, await paired.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            // Unregistered so the callback does not run in later connection changes within this
            // process.
            Core.GetConnectionFacade().UnregisterFromConnectionStatusChanged(onState);
        }

        [Fact]
        public async Task AnAbortedConnectStopsAndDoesNotConnectLater()
        {
            await Start();
            // Scanned while in range, so that the connect below has a pair to aim at.
            var pair = await Scanned();
            foreach (var aid in _aids)
                aid.InRange = false;
            // The test goes on only when the adapter holds no connected device.
            Assert.True(SpinWait.SpinUntil(() => Plugin.BLE.CrossBluetoothLE.Current.Adapter.ConnectedDevices.Count == 0, 5000));
            var connections = AutofacContainer.IoCContainer.Resolve<Taltalin.Core.Bluetooth.Connection.ConnectionManager>();
            // Out of range each connect attempt fails: the abort comes during the first.
            var connecting = connections.ConnectHearingSystem(pair);

            // Aborts right after the connect starts, during its first attempt.
            connections.AbortConnection();
            // Back in range, so a connection attempt that survived the abort would succeed and the
            // second assertion would catch it.
            foreach (var aid in _aids)
                aid.InRange = true;

            Assert.NotEqual(Taltalin.Core.Bluetooth.Connection.ConnectionResult.Connected, await connecting);
            Assert.Empty(Plugin.BLE.CrossBluetoothLE.Current.Adapter.ConnectedDevices);
        }

        [Fact]
        public async Task ALostConnectionDisconnectsAndTheSystemReconnects()
        {
            await Start();
            var system = await Connected();

            // Switching the radio off drops the link without any disconnect call.
            SimulatedBluetooth.SetEnabled(false);
            // The SDK reports a lost connection as Unknown.
            Assert.True(SpinWait.SpinUntil(() => !system.IsConnected && system.ConnectionState == ConnectionState.Unknown, 10000));

            SimulatedBluetooth.SetEnabled(true);
            // Waits for Plugin.BLE to see the radio on again before the reconnect is asked for.
            SpinWait.SpinUntil(() => Plugin.BLE.CrossBluetoothLE.Current.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.On, 5000);
            // The SDK shows the new state before it tells its listeners (the app's among them, which reads the SDK's
            // database): the test, whose end tears the SDK down, ends once they have heard it.
            var heard = new ManualResetEventSlim();
            // The handler is added before Connect so that the Connected event cannot be missed.
            system.OnConnectionStateChanged += (s, state) => { if (state == ConnectionState.Connected) heard.Set(); };
            system.Connect();
            Assert.True(heard.Wait(10000));
        }

        [Fact]
        public async Task AfterALostLinkTheAidsReportsReachTheSystemAgain()
        {
            await Start();
            var system = await Connected();
            foreach (var aid in _aids)
                aid.InRange = false;
            // Taking both aids out of range loses the link; the test waits up to 10 s for the
            // system to see it.
            Assert.True(SpinWait.SpinUntil(() => !system.IsConnected, 10000));
            foreach (var aid in _aids)
                aid.InRange = true;
            var heard = new ManualResetEventSlim();
            system.OnConnectionStateChanged += (s, state) => { if (state == ConnectionState.Connected) heard.Set(); };
            system.Connect();
            Assert.True(heard.Wait(10000));

            // Set after the reconnection, so the check below shows that reports from the aids
            // reach the system again.
            system.LeftVolume = 3;

            // The volume shown is the one the aids report.
            Assert.True(SpinWait.SpinUntil(() => system.LeftVolume == 3, 10000));
        }

        [Fact]
        public async Task PairingFailsWhenAnAidRefusesTheBond()
        {
            await Start();
            // Shortens the bonding timeout to 500 ms so that the refused bond fails quickly.
            AutofacContainer.IoCContainer.Resolve<Taltalin.Core.Bluetooth.Bonding.IBondingManager>().SetBondingTimeout(500);
            // Only the left aid refuses; one refusal is enough to fail the pairing of the pair.
            _aids[0].AcceptsBond = false;

            Assert.Equal(PairingState.PairingFailed, (await Pair()).state);
            // A failed pairing leaves the manager with no paired device.
            Assert.Null(Sdk.PairedDevice);
        }

        [Fact]
        public async Task AStoppedPairingOrOnePastItsTimeoutEndsWithThatResult()
        {
            await Start();
            var pair = await Scanned();
            var pairing = AutofacContainer.IoCContainer.Resolve<Taltalin.Core.Bluetooth.Pairing.PairingManager>();
            // A bond already asked of an aid ends by itself.
            var bondsEnded = new SemaphoreSlim(0);
            // One release for each bond that ends Paired or Failed, so that each wait below
            // consumes one ended bond.
            pairing.RegisterPairingStatusChanged(a =>
            {
                if (a.NewStatus == Taltalin.Core.Bluetooth.Pairing.PairingStatus.Paired || a.NewStatus == Taltalin.Core.Bluetooth.Pairing.PairingStatus.Failed)
                    bondsEnded.Release();
            });

            var stopped = pairing.PairWithHearingAid(pair.RightHearingAid);
            // Stopped right after the right aid's pairing has begun, while its bond is still
            // pending.
            pairing.StopPairing();
            Assert.Equal(Taltalin.Core.Bluetooth.Pairing.PairingResult.Stopped, await stopped);
            Assert.True(await bondsEnded.WaitAsync(5000));

            AutofacContainer.IoCContainer.Resolve<Taltalin.Core.Bluetooth.Bonding.IBondingManager>().SetBondingTimeout(1000);
            _aids[0].AcceptsBond = false;
            // A pairing timeout of 300 ms is shorter than the 1000 ms bonding timeout, so the
            // pairing times out while the left aid's refused bond is still pending.
            pairing.SetPairingTimeout(300);
            Assert.Equal(Taltalin.Core.Bluetooth.Pairing.PairingResult.PairingTimeOut, await pairing.PairWithHearingSystem(pair));
            // The pending bond still ends on its own and releases the counter.
            Assert.True(await bondsEnded.WaitAsync(5000));
        }

        [Fact]
        public async Task PairingFailsWhenAnAidsChecksumDiffersFromItsConfiguration()
        {
            await Start();
            // Changes the left aid's checksum before pairing, so that it differs from the
            // configuration that is read.
            _aids[0].Find(Crc).Value = new byte[] { 0, 0, 1 };

            Assert.Equal(PairingState.PairingFailed, (await Pair()).state);
        }

        [Fact]
        public async Task AChangedChecksumShowsTheConfigurationChanged()
        {
            await Start();
            var system = await Connected();
            // Right after pairing, the stored information matches the aids.
            Assert.False(await Information.CheckHearingSystemInformationChanged(system.HearingSystem));

            // Only the right aid changes, and that is enough for the whole system to read as
            // changed.
            _aids[1].Find(Crc).Value = new byte[] { 0, 0, 1 };

            Assert.True(await Information.CheckHearingSystemInformationChanged(system.HearingSystem));
        }

        [Fact]
        public async Task AStandaloneRightAidIsACompleteOneSidedSystem()
        {
            await Start();
            // The left aid is out of range, so the scan finds only the right one.
            _aids[0].InRange = false;
            // A standalone aid names itself as its partner.
            _aids[1].Find(Guid.Parse("8B820369-0F0C-40BB-B422-3770FA72A864")).Value = System.Text.Encoding.UTF8.GetBytes(_data.MACAdressRight);

            var system = new TaltalinHearingSystem(await Scanned());
            Assert.True(system.HasRight && !system.HasLeft);
            // Complete with only the right side, because the aid names itself as its own partner.
            Assert.True(system.IsComplete);
        }

        [Fact]
        public async Task AScansHearingSystemsAreKeptAsTheLastScanned()
        {
            await Start();
            await Scanned();

            // The scan manager keeps the systems from the last scan; that one system has both
            // aids.
            var last = AutofacContainer.IoCContainer.Resolve<Taltalin.Core.Bluetooth.Scanning.ScanManager>().GetLastScannedHearingSystems().Single();
            Assert.True(last.LeftHearingAid != null && last.RightHearingAid != null);
        }

        [Fact]
        public async Task ScanAndPairABinauralPair()
        {
            await Start();
            var scanner = _maker.DeviceScanner;
            var found = new TaskCompletionSource<IHearingSystem>();
            // The handler stays attached; later discoveries are ignored because the source is
            // already completed.
            scanner.OnHearingSystemDiscovered += s => found.TrySetResult(s);
            scanner.Start();
            var system = (TaltalinHearingSystem)await found.Task.WaitAsync(TimeSpan.FromSeconds(20));
            scanner.Stop();
            Assert.True(system.HasLeft && system.HasRight);

            var paired = new TaskCompletionSource<PairingState>();
            _maker.DevicePairer.OnPairingStateChanged += s => { if (s != PairingState.Pairing) paired.TrySetResult(s); };
            _maker.DevicePairer.Pair(system);

            Assert.Equal(PairingState.PairingSuccess, await paired.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            // A successful pairing sets the manager's paired device to the very object that the
            // scanner returned.
            Assert.Same(system, Sdk.PairedDevice);
            Assert.True(system.IsConnected);
        }
    }
}
