using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Dranoza.Sdk;
using SdkManager;
using SdkManager.FirmwareUpdate;
using Tests.SdkManager;
using Xunit;

namespace Tests.DranozaSdk
{
    [Collection("Android host")]
    public class GnManufacturerTests : IAsyncLifetime
    {
        /// <summary>
        /// Every access reaches the one process-wide SDK instance, so a setting made in one test
        /// stays until another test changes it.
        /// </summary>
        private static SDKManager Sdk => SDKManager.Instance;

        /// <summary>
        /// Nothing to prepare here: each test calls Start itself.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>The GN connection manager lives on with the manufacturer: it lets go of the hearing aid,
        /// and with the entry flow marked unfinished it does not look for it again when Bluetooth comes on.</summary>
        public async Task DisposeAsync()
        {
            // Cleanup moves to the main looper before it touches the systems and managers.
            await new MainThread();
            // The hearing systems found follow the model, and each would make itself the paired device when an aid connects.
            Found.ForEach(system => system.Disconnect());
            // Emptied so the next DisposeAsync does not disconnect these systems again.
            Found.Clear();
            global::Model.ModelPersistenceSettingsExtension.EntryFlowCompleted(await global::Common.Singleton.Get<global::Persistence.IPersistenceManager>(), false);
            await (await global::Common.Singleton.Get<global::Model.IConnectionManager>()).DisconnectAsync();
        }

        /// <summary>Awaited, a test goes on on the main looper: the app's screens call the SDK there, and the BLE
        /// layer, which hands its GATT callbacks to that looper, counts on its awaits coming back to it.</summary>
        sealed class MainThread : System.Runtime.CompilerServices.INotifyCompletion
        {
            /// <summary>
            /// Returning itself satisfies the language's await pattern: GetAwaiter, IsCompleted,
            /// OnCompleted and GetResult are all on this one class.
            /// </summary>
            public MainThread GetAwaiter() => this;
            /// <summary>
            /// Always false, so an await never continues inline. The rest of the method is posted
            /// even when it is already running on the main looper.
            /// </summary>
            public bool IsCompleted => false;
            /// <summary>
            /// Posts the continuation to a Handler bound to the main looper, so the awaiting method
            /// resumes on that looper.
            /// </summary>
            public void OnCompleted(Action next) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(next);
            public void GetResult() { }
        }

        /// <summary>
        /// This characteristic is added to the aid's GNService only when a test passes a usage data
        /// area to Connected.
        /// </summary>
        static readonly Guid DataArea = new Guid("3e251569-9a5e-4b05-8e97-d6420ae28be4");

        /// <summary>What a fitted P5 instrument holds beyond the simulated aid's own values: a GN PnP ID, its
        /// private label and product name, four fitted programs and their environments.</summary>
        static readonly (string uuid, byte[] value)[] Holds =
        {
            ("00002a50-0000-1000-8000-00805f9b34fb", new byte[] { 1, 0x89, 0, 0, 0, 0, 0 }),
            ("df21400b-2515-4fdb-8886-f12c4d67927c", new byte[2]),
            ("df21400c-2515-4fdb-8886-f12c4d67927c", System.Text.Encoding.UTF8.GetBytes("RS.P5.Top.BeRIE312DWHO.0.0")),
            ("df211007-2515-4fdb-8886-f12c4d67927c", new byte[] { 0x0F, 0, 0, 0 }),
            ("df211008-2515-4fdb-8886-f12c4d67927c", new byte[] { 0x0F, 0, 0, 0 }),
            ("df21100c-2515-4fdb-8886-f12c4d67927c", new byte[28]),
            ("df21100d-2515-4fdb-8886-f12c4d67927c", new byte[11]),
        };

        /// <summary>A fitted GN hearing aid in range and the GN manufacturer registered, selected and started.</summary>
        static async Task<(Manufacturer gn, SimulatedPeripheral aid)> Start(HearingAidSettings settings)
        {
            // Reset comes before Add, so this aid is the only peripheral in range.
            SimulatedBluetooth.Reset();
            var aid = SimulatedHearingAid.Add(settings);
            // Find looks up characteristics the simulated aid already has. Each listed one gets
            // its value replaced rather than being added.
            foreach (var (uuid, value) in Holds)
                aid.Find(new Guid(uuid)).Value = value;
            // Clears any paired device from an earlier test. A new MemoryStorage replaces the
            // key-value store, so nothing stored earlier carries over.
            Sdk.PairedDevice = null;
            Sdk.KeyValueStorageHandler = new MemoryStorage();
            // Registers the manufacturer, looks it up by its "GN" key and selects it. Later code
            // reaches its FirmwareUpdateManager through Sdk.Manufacturer.
            GnManufacturer.Register();
            var gn = Manufacturer.GetManufacturer("GN");
            await Sdk.SelectManufacturer(gn);
            return (gn, aid);
        }

        /// <summary>
        /// Every system any Scan returned, held until DisposeAsync disconnects it.
        /// </summary>
        static readonly System.Collections.Generic.List<IHearingSystem> Found = new System.Collections.Generic.List<IHearingSystem>();

        static async Task<IHearingSystem> Scan(Manufacturer gn)
        {
            // RunContinuationsAsynchronously keeps the waiting test from resuming inside the
            // scanner's event callback.
            var found = new TaskCompletionSource<IHearingSystem>(TaskCreationOptions.RunContinuationsAsynchronously);
            // TrySetResult rather than SetResult: a second discovery before the handler is removed
            // is ignored instead of throwing, so the first system found wins.
            Action<IHearingSystem> onFound = s => found.TrySetResult(s);
            gn.DeviceScanner.OnHearingSystemDiscovered += onFound;
            gn.DeviceScanner.Start();
            var system = await found.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // Stops scanning and unsubscribes, so a later Scan on the same manufacturer starts
            // with only its own handler.
            gn.DeviceScanner.Stop();
            gn.DeviceScanner.OnHearingSystemDiscovered -= onFound;
            Found.Add(system);
            return system;
        }

        static async Task<PairingState> Pair(Manufacturer gn, IHearingSystem system)
        {
            var done = new TaskCompletionSource<PairingState>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Only the two end states complete the wait; intermediate pairing states pass through.
            Action<PairingState> onState = s => { if (s == PairingState.PairingCompleted || s == PairingState.PairingFailed) done.TrySetResult(s); };
            gn.DevicePairer.OnPairingStateChanged += onState;
            gn.DevicePairer.Pair(system);
            // Pairing gets up to 30 seconds, against 10 for the scan.
            var result = await done.Task.WaitAsync(TimeSpan.FromSeconds(30));
            gn.DevicePairer.OnPairingStateChanged -= onState;
            return result;
        }

        /// <summary>Scans, pairs and connects the hearing aid; the system is connected once its programs are read.</summary>
        static async Task<(IHearingSystem system, SimulatedPeripheral aid)> Connected(HearingAidSettings settings, byte[] usageDataArea = null)
        {
            var (gn, aid) = await Start(settings);
            // The optional data area is added as a readable characteristic before scanning, so it
            // is already on the aid when the system connects.
            if (usageDataArea != null)
                aid.Services.First(s => s.Uuid == SimulatedHearingAid.GNService).Add(DataArea, Android.Bluetooth.GattProperty.Read, usageDataArea);
            var system = await Scan(gn);
            Assert.Equal(PairingState.PairingCompleted, await Pair(gn, system));
            var connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Checks ConnectionState on any property change, whatever the property name. It is
            // subscribed before Connect, so an early change is not missed.
            system.PropertyChanged += (s, e) => { if (system.ConnectionState == ConnectionState.Connected) connected.TrySetResult(true); };
            system.Connect();
            await connected.Task.WaitAsync(TimeSpan.FromSeconds(10));
            return (system, aid);
        }

        /// <summary>
        /// Subscribes to the aid's writes before running the action, so even a write made
        /// synchronously inside it is caught. Only the first write to the given characteristic sets
        /// the result, and it must arrive within 5 seconds.
        /// </summary>
        static async Task<byte[]> Written(SimulatedPeripheral aid, Guid characteristic, Action write)
        {
            var written = new TaskCompletionSource<byte[]>();
            aid.Written += (c, value) => { if (c.Uuid == characteristic) written.TrySetResult(value); };
            write();
            return await written.Task.WaitAsync(TimeSpan.FromSeconds(5));
        }

        [Fact]
        public async Task RegisteredGnScansAndPairsTheSimulatedHearingAid()
        {
            await new MainThread();
            var (gn, aid) = await Start(new HearingAidSettings());

            var system = await Scan(gn);

            Assert.Equal(PairingState.PairingCompleted, await Pair(gn, system));
            Assert.IsType<GnManufacturer>(gn);
            // A completed pairing makes the scanned system the SDK's paired device.
            Assert.Same(system, Sdk.PairedDevice);
            // The simulated aid is a single instrument, and it shows up on the left side only.
            Assert.True(system.HasLeft);
            Assert.False(system.HasRight);
        }
        [Fact]
        public async Task ProgramAndVolumeChangesReachTheHearingAid()
        {
            await new MainThread();
            // Program 1 and attenuation 4 are the aid's starting values, which the assertions
            // below compare against.
            var (system, aid) = await Connected(new HearingAidSettings { CurrentProgram = 1, MicAttenuation = 4 });

            Assert.Equal(4, system.Programs.Count);
            Assert.Equal(1, system.ActiveProgram.Id);
            // Selecting the program at index 3 must write the single byte 3 to the active-program
            // characteristic.
            Assert.Equal(new byte[] { 3 }, await Written(aid, SimulatedHearingAid.CurrentActiveProgram, () => system.ActiveProgram = system.Programs[3]));
            var volume = system.LeftVolume;
            var written = await Written(aid, SimulatedHearingAid.MicAttenuation, () => system.LeftVolume = volume + 10);
            // Raising the left volume by 10 must write an attenuation other than the starting 4.
            // The exact value is not fixed here.
            Assert.NotEqual(4, written[0]);
        }

        [Fact]
        public async Task BatteryAndUsageAreReadFromTheHearingAid()
        {
            await new MainThread();
            // The data area's first four bytes hold the wearing time in 5-second counts, 16-bit halves swapped: 720 counts.
            var (system, _) = await Connected(new HearingAidSettings { BatteryLevel = 7 }, new byte[] { 0, 0, 0xD0, 0x02 });

            // A battery level of 7 on the aid is expected as 70 percent.
            Assert.Equal(70, system.LeftBatteryInfo.LevelPercentage);
            // The first read starts the refresh; a later read shows the hearing aid's value.
            for (var i = 0; i < 50 && system.Usage.HearingAidUsageTimeLeft.IsDefault; i++)
                await Task.Delay(100);
            // Compared to three decimal places. The 720 is the count held in the data area passed
            // above.
            Assert.Equal(720 * 4.99968, system.Usage.HearingAidUsageTimeLeft.Value, 3);
            // With only a left aid, the total usage time equals the left aid's usage.
            Assert.Equal(system.Usage.HearingAidUsageTimeLeft.Value, system.Usage.HearingAidUsageTime, 3);
        }

        [Fact]
        public async Task TodaysWearingTimeOfASingleAidIsItsOwnUsage()
        {
            await new MainThread();
            var (system, _) = await Connected(new HearingAidSettings(), new byte[] { 0, 0, 0xD0, 0x02 });
            // Polls up to 50 times at 100 ms, about 5 seconds, until usage is enabled.
            for (var i = 0; i < 50 && !system.Usage.IsEnabled; i++)
                await Task.Delay(100);
            var daily = Telriria.Helpers.DailyUsageHelper.Instance;
            // Forget clears what the helper holds, and the total taken just after that is the
            // baseline. Only the new entry's seconds should be added to it.
            daily.Forget();
            var before = daily.DailyUsageInSeconds();

            // One left-side entry of 3600 seconds for today. Since the only aid is the left one,
            // logging it must raise today's total by exactly 3600.
            new Telriria.LogTracker.Entities.Stats.UsageItem { HaSide = Telriria.LogTracker.Entities.Stats.SideType.left, Day = DateTime.Today, Usage = 3600, Uploaded = true }.Log();

            Assert.Equal(before + 3600, daily.DailyUsageInSeconds());
        }

        /// <summary>
        /// The characteristic on the DFU-mode peripheral whose first write triggers the cut-off
        /// test's handler.
        /// </summary>
        static readonly Guid FlashWrite = new Guid("7009C09B-B94F-42D4-8D68-676059F153AB");

        /// <summary>A connected hearing aid with remote update on, once the model keeps its bond (the update asks for
        /// it), and a package of one 500-byte chunk.</summary>
        static async Task<(FirmwareUpdateManager updates, FirmwareUpdatePackageData package, byte[] image, SimulatedPeripheral aid)> ReadyToUpdate(HearingAidSettings settings)
        {
            var (_, aid) = await Connected(settings);
            var connections = await global::Common.Singleton.Get<global::Model.IConnectionManager>();
            var left = new Guid((await global::Common.Singleton.Get<global::Model.IHearingModel>()).LiveHearingSystem.HILeft.UUID);
            // Waits up to about 5 seconds for the connection manager to hold trusted bond
            // information for the left instrument, whose UUID comes from the live model.
            for (var i = 0; i < 50 && connections.GetTrustedBondInformation(left) == null; i++)
                await Task.Delay(100);
            var updates = Sdk.Manufacturer.FirmwareUpdateManager;
            // 500 bytes counting 0 to 255 and wrapping around, so a byte in the wrong place shows
            // up when the image is compared.
            var image = Enumerable.Range(0, 500).Select(i => (byte)i).ToArray();
            // The package is written as JSON and parsed by the manager itself. It has one chunk
            // that holds the whole image with a length of 500.
            var package = updates.ParsePackageData(Newtonsoft.Json.JsonConvert.SerializeObject(new { FirmwareData = new { FirmwareVersion = "2.0",
                FirmwareCertificate = Convert.ToBase64String(new byte[200]), FirmwareChunks = new[] { new { Data = image, ChunkDataLength = 500 } } } }));
            return (updates, package, image, aid);
        }

        [Fact]
        public async Task AFirmwareUpdateReachesTheHearingAidWithRisingProgress()
        {
            await new MainThread();
            var settings = new HearingAidSettings { RemoteFirmwareUpdate = true };
            var (updates, package, image, _) = await ReadyToUpdate(settings);
            var progress = new System.Collections.Generic.List<double>();
            // Records each reported percentage in the order the events arrive.
            updates.FirmwareUpdateProgressChanged += p => progress.Add(p.PercentageCompleted);

            Assert.True(await updates.ApplyFirmwareUpdate(HearingAidSide.Left, package));
            // The aid's settings must now hold exactly the image that was sent.
            Assert.Equal(image, settings.Firmware);
            // Sorting the list and comparing it with the original checks that progress never went
            // down; equal values still pass.
            Assert.Equal(progress.OrderBy(p => p), progress);
            // The last report must be above 0.9. On failure, the message lists every value.
            Assert.True(progress.Last() > 0.9, string.Join(" ", progress));
            Assert.Equal(FirmwareUpdateManagerState.Idle, updates.FirmwareUpdateManagerState);
        }

        [Fact]
        public async Task AnUpdateCutOffDuringTheFlashWriteEndsIdleAndGoesThroughAgain()
        {
            await new MainThread();
            var settings = new HearingAidSettings { RemoteFirmwareUpdate = true };
            var (updates, package, image, aid) = await ReadyToUpdate(settings);
            // In DFU mode the aid is another peripheral; at its first flash write it leaves range and restarts in normal mode.
            SimulatedPeripheral dfu = null;
            // The recovery info read at the moment of the cut. It stays null until then, which
            // also makes the flash-write handler act only once.
            global::Model.FirmwareUpdateRecoveryInfo? kept = null;
            // Watches the normal-mode aid's writes. When a second peripheral appears on the radio,
            // a handler is hooked to it once, because dfu is set in the same step.
            aid.Written += (c, _) =>
            {
                if (dfu == null && SimulatedBluetooth.Peripherals.Count > 1)
                    (dfu = SimulatedBluetooth.Peripherals[1]).Written += (w, __) =>
                    {
                        // Ignores every write except the first flash write.
                        if (w.Uuid != FlashWrite || kept != null)
                            return;
                        // Read before the cut, while the update still holds its recovery info.
                        kept = global::Model.FirmwareUpdateRecoveryInfo.Get();
                        // The DFU peripheral leaves range first, then the normal-mode aid returns.
                        dfu.InRange = false;
                        aid.InRange = true;
                    };
            };

            // The cut must make the update fail within 60 seconds.
            Assert.False(await updates.ApplyFirmwareUpdate(HearingAidSide.Left, package).WaitAsync(TimeSpan.FromSeconds(60)));
            // Until the cut the manager kept what a restarted app would await recovery from; failed, it lets go of it.
            Assert.True(kept.Value.IsInDFUMode && kept.Value.CriticalChangesMade);
            Assert.Equal(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected, updates.FirmwareUpdateIdleStatus);
            Assert.Equal(FirmwareUpdateManagerState.Idle, updates.FirmwareUpdateManagerState);
            Assert.Null(global::Model.FirmwareUpdateRecoveryInfo.Get());
            // None of the image reached the aid's firmware.
            Assert.Empty(settings.Firmware);
            // The same package applied again must succeed and flash the whole image. The handlers
            // are still attached, but kept is now set, so no cut happens.
            Assert.True(await updates.ApplyFirmwareUpdate(HearingAidSide.Left, package).WaitAsync(TimeSpan.FromSeconds(60)));
            Assert.Equal(image, settings.Firmware);
        }

        [Fact]
        public async Task FirmwareUpdateIsRefusedWhileRemoteUpdateIsOff()
        {
            await new MainThread();
            await Connected(new HearingAidSettings());
            var updates = Sdk.Manufacturer.FirmwareUpdateManager;
            // A minimal package with only a version and a certificate; no chunks are needed,
            // because the update is expected to be refused.
            var package = updates.ParsePackageData(@"{ ""FirmwareData"": { ""FirmwareVersion"": ""2.0.0"", ""FirmwareCertificate"": ""AQID"" } }");

            Assert.Equal("2.0.0", package.FirmwareVersion);
            // The aid is found in normal mode, so the refusal below is not due to the aid's mode.
            Assert.Equal(FirmwareUpdateManagerHIMode.HIFoundInNormalMode, await updates.GetFirmwareUpdateHIModeAsync(HearingAidSide.Left));
            Assert.False(await updates.ApplyFirmwareUpdate(HearingAidSide.Left, package));
            Assert.Equal(FirmwareUpdateManagerState.Idle, updates.FirmwareUpdateManagerState);
            // A refused update leaves no recovery info behind.
            Assert.Null(updates.GetFirmwareUpdateRecoveryInfo());
        }

        [Fact]
        public async Task PairingFailsForASystemTheGnScannerDidNotFind()
        {
            await new MainThread();
            var (gn, _) = await Start(new HearingAidSettings());

            // A system made up here, with an address the scanner never reported. Pairing it must
            // fail and leave no paired device.
            Assert.Equal(PairingState.PairingFailed, await Pair(gn, new TestHearingSystem("00:1A:7D:00:00:09")));
            Assert.Null(Sdk.PairedDevice);
        }

        [Fact]
        public async Task PairingFailsWhenTheHearingAidKeepsDroppingTheConnection()
        {
            await new MainThread();
            var (gn, aid) = await Start(new HearingAidSettings());
            var system = await Scan(gn);
            // Each time the link is trusted the aid leaves range for half a second, while the pairing runs.
            var connections = await global::Common.Singleton.Get<global::Model.IConnectionManager>();
            // Only the TrustedConnected phase with the aid in range starts a drop. A phase raised
            // while the aid is away does not start a second timer.
            global::Model.TrustedBondPhaseChanged drop = phase =>
            {
                if (phase != global::Model.ConnectionManagerTrustedBondPhase.TrustedConnected || !aid.InRange)
                    return;
                aid.InRange = false;
                // The aid comes back after 500 ms, on a thread-pool continuation rather than the
                // main looper.
                Task.Delay(500).ContinueWith(t => aid.InRange = true);
            };
            connections.TrustedBondPhaseChanged += drop;
            // Pair starts without an await, so the handler can be removed as soon as pairing ends,
            // whether it completes or faults.
            var paired = Pair(gn, system);
            await paired.ContinueWith(t => connections.TrustedBondPhaseChanged -= drop);

            // The repeated drops must end in PairingFailed and leave no paired device.
            Assert.Equal(PairingState.PairingFailed, await paired);
            Assert.Null(Sdk.PairedDevice);
        }
    }
}
