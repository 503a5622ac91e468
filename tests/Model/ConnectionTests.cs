/*
 * Runs the model's connection manager against one simulated hearing aid. Start replaces the
 * registry's model, BLE, GATT description, platform device and connection managers with new
 * factories, then scans the radio for the aid's service. Discover waits until the manager's
 * discovery goes idle with a complete system. The registry is process-wide, so the first Start in
 * a test captures the managers already installed, and DisposeAsync puts them back after marking
 * the entry flow unfinished and disconnecting. The tests check that the aid's program and volume
 * appear in the model, that program changes travel both ways, and that fine tuning fails when a
 * notify characteristic is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using BLE;
using BLE.Droid;
using BLE.GATT;
using BLE.HI;
using Common;
using Model;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Model
{
    [Collection("Android host")]
    public class ConnectionTests : IAsyncLifetime
    {
        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>The connection manager lives on: it lets go of the hearing aid and, with the entry flow
        /// marked unfinished, does not look for it again when Bluetooth comes on in later tests. The managers
        /// the process held before go back in place: the app's GN pieces keep the ones they got first.</summary>
        public async Task DisposeAsync()
        {
            (await Singleton.Get<global::Persistence.IPersistenceManager>()).EntryFlowCompleted(false);
            // The disconnect runs before the earlier managers are put back, so it reaches the
            // manager this test used.
            await (await Singleton.Get<IConnectionManager>()).DisconnectAsync();
            restore?.Invoke();
            // Cleared so the next test's Start captures the registry afresh.
            restore = null;
        }

        /// <summary>
        /// Set by the first Start in a test and run once by DisposeAsync. Null means nothing has
        /// been captured yet.
        /// </summary>
        static Action restore;

        /// <summary>Gives the manager of type T back to the registry, when it holds one now.</summary>
        static async Task<Action> Keep<T>()
        {
            // When no manager of type T is installed, the returned action does nothing, and
            // whatever this test installs for T stays in place.
            if (!Singleton.ManagerTypesInstalled.Contains(typeof(T)))
                return () => { };
            // The held instance is fetched now, before Start replaces it. It is wrapped in a
            // factory that returns that same instance when restored.
            var held = (IManager)await Singleton.Get<T>();
            return () => Singleton.Set<T>(new LazySingletonFactory(() => held));
        }

        /// <summary>
        /// Parsed into Connectivity and loaded into the hearing instrument checker in Start, before
        /// the model is built.
        /// </summary>
        const string CheckerJson = @"{ ""ProductInformationPlatform"": [ ""None"", ""Palpatine5"", ""Palpatine6"", ""Dooku1"" ],
            ""ProductInformationPricePoint"": [ ""None"", ""TopSegment"" ], ""AllowedPrivateLabelId"": [ 15 ], ""ProductInformationBrand"": ""None"",
            ""IsPrivateLabelHIsSupported"": false, ""IsNativeBrandHIsSupported"": true }";

        /// <summary>What a fitted P5 instrument holds beyond the simulated aid's own values: a GN PnP ID,
        /// its product name, four fitted programs and their environments.</summary>
        static readonly (string uuid, byte[] value)[] Holds =
        {
            ("00002a50-0000-1000-8000-00805f9b34fb", new byte[] { 1, 0x89, 0, 0, 0, 0, 0 }),
            ("df21400c-2515-4fdb-8886-f12c4d67927c", System.Text.Encoding.UTF8.GetBytes("RS.P5.Top.BeRIE312DWHO.0.0")),
            ("df211007-2515-4fdb-8886-f12c4d67927c", new byte[] { 0x0F, 0, 0, 0 }),
            ("df211008-2515-4fdb-8886-f12c4d67927c", new byte[] { 0x0F, 0, 0, 0 }),
            ("df21100c-2515-4fdb-8886-f12c4d67927c", new byte[28]),
            ("df21100d-2515-4fdb-8886-f12c4d67927c", new byte[11]),
        };

        /// <summary>Puts the hearing aid in range and brings up the model's managers on the Android stand-in.</summary>
        internal static async Task<(IConnectionManager connections, IHearingModel model, IBLEDevice aid)> Start(HearingAidSettings settings)
        {
            // Only the first Start in a test captures. Adding the five actions with + builds one
            // multicast delegate that restores all five in this order.
            if (restore == null)
                restore = (await Keep<IHearingModel>()) + await Keep<IBLEManager>() + await Keep<IGATTDescriptionManager>()
                    + await Keep<IHIPlatformDeviceManager>() + await Keep<IConnectionManager>();
            SimulatedBluetooth.Reset();
            var aid = SimulatedHearingAid.Add(settings);
            foreach (var (uuid, value) in Holds)
                aid.Find(new Guid(uuid)).Value = value;
            HearingInstrumentCheckerJSON.LoadHearingInstrumentCheckerJson(JsonConvert.DeserializeObject<Connectivity>(CheckerJson));
            var model = DemoModeTests.NewModel(runningInDevice: true);
            // Every factory is installed before any Get below, so the managers resolved next come
            // from these factories.
            Singleton.Set<IHearingModel>(new LazySingletonFactory(() => model));
            Singleton.Set<IBLEManager>(new BLEDroidManagerFactory(Android.App.Application.Context));
            Singleton.Set<IGATTDescriptionManager>(new BLENameManagerFactory());
            Singleton.Set<IHIPlatformDeviceManager>(new HIPlatformDeviceManagerFactory());
            Singleton.Set<IConnectionManager>(new ConnectionManagerFactory());

            var ble = await Singleton.Get<IBLEManager>();
            var found = new TaskCompletionSource<IBLEDevice>();
            // The scan is filtered on GNService, and the first device reported completes the wait.
            ble.StartScanning((device, advertisement, rssi) => found.TrySetResult(device), new List<Guid> { SimulatedHearingAid.GNService });
            // Scanning stops once a device is found or after 15 seconds.
            await Task.WhenAny(found.Task, Task.Delay(15000));
            ble.StopScanning();
            return (await Singleton.Get<IConnectionManager>(), model, found.Task.Result);
        }

        internal static async Task Discover(IConnectionManager connections, IBLEDevice aid)
        {
            var idle = new TaskCompletionSource<ConnectionManagerDiscoverIdleStatus>();
            // Only the Idle state completes the wait, carrying its status.
            connections.DiscoverStateChanged += (state, status) => { if (state == ConnectionManagerDiscoverState.Idle) idle.TrySetResult(status); };
            // Discovery is started for the scanned aid by its UUID.
            connections.TriggerDiscoveryAttempt(false, aid.UUID, null);
            Assert.Same(idle.Task, await Task.WhenAny(idle.Task, Task.Delay(20000)));
            // When the status is not OkCompleteSystem, the failure message shows the hearing
            // system descriptor.
            Assert.True(idle.Task.Result == ConnectionManagerDiscoverIdleStatus.OkCompleteSystem, connections.HearingSystemDescriptor?.ToString());
        }

        [Fact]
        public async Task ConnectingShowsTheHearingAidsVolumeAndProgram()
        {
            var (connections, model, aid) = await Start(new HearingAidSettings { CurrentProgram = 2, MicAttenuation = 9 });

            await Discover(connections, aid);

            var left = model.LiveHearingSystem.HILeft;
            Assert.Equal(HearingInstrumentState.Connected, left.State);
            // CurrentProgram 2 on the aid appears as ProgramIndex.P3 in the model, and attenuation
            // 9 as microphone volume 9.
            Assert.Equal(ProgramIndex.P3, left.SelectedProgramIndex);
            Assert.Equal(9, left.MicrophoneVolume.CurrentVolume);
        }

        [Fact]
        public async Task ProgramChangesGoBothWaysThroughTheBinding()
        {
            var (connections, model, aid) = await Start(new HearingAidSettings());
            await Discover(connections, aid);
            // After Start's reset, the aid is the only peripheral on the radio.
            var peripheral = SimulatedBluetooth.Peripherals[0];
            var left = model.LiveHearingSystem.HILeft;

            var changed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Subscribed before the notification, so the change cannot be missed. It completes on
            // any property change once the index reads P4.
            left.PropertyChanged += (s, e) => { if (left.SelectedProgramIndex == ProgramIndex.P4) changed.TrySetResult(true); };
            // The aid notifies P4 as a single byte, as if the program had been changed on the aid
            // itself.
            peripheral.Notify(SimulatedHearingAid.CurrentActiveProgram, new byte[] { (byte)ProgramIndex.P4 });
            Assert.Same(changed.Task, await Task.WhenAny(changed.Task, Task.Delay(15000)));
            // While the binding hands the aid's change to the model it holds back writes to the aid.
            while (left.OngoingProgramChange) await Task.Delay(10);
            // A short extra pause after the flag clears, before the test's own write.
            await Task.Delay(100);

            var written = new TaskCompletionSource<byte[]>();
            // The write handler is set up before the model change, so the write that change causes
            // is caught.
            peripheral.Written += (c, value) => { if (c.Uuid == SimulatedHearingAid.CurrentActiveProgram) written.TrySetResult(value); };
            left.SelectedProgramIndex = ProgramIndex.P2;
            Assert.Same(written.Task, await Task.WhenAny(written.Task, Task.Delay(15000)));
            // The first written byte must be P2's value.
            Assert.Equal((byte)ProgramIndex.P2, written.Task.Result[0]);
        }

        [Fact]
        public async Task RemoteFineTuningFailsOnAnAidWithoutItsNotifyCharacteristic()
        {
            var (connections, model, aid) = await Start(new HearingAidSettings());
            var notify = SimulatedBluetooth.Peripherals[0].Find(new Guid("df216004-2515-4fdb-8886-f12c4d67927c"));
            // The notify characteristic is removed from its service before discovery, so the
            // connection manager never sees it.
            notify.Service.Characteristics.Remove(notify);
            await Discover(connections, aid);

            // With that characteristic gone, remote fine tuning on the left aid must throw
            // NotSupportedException.
            await Assert.ThrowsAsync<NotSupportedException>(() => model.LiveHearingSystem.HILeft.ApplyRemoteFineTuningPackageAsync(new byte[40], new byte[10]));
        }
    }
}
