/*
 * Exercises the Norlebex SDK against a simulated Bluetooth radio, from registration through
 * discovery, pairing and connection to volume, program, battery, usage logging, a refused bond, an
 * aid leaving range and the radio switching off. Every test starts with Maker, which selects the
 * manufacturer in the shared SDKManager, drops all pairings and resets the radio, so any
 * peripherals added afterwards by AddPair are the only ones present. The helpers then chain in
 * order: AddPair adds the aids, Discover finds the binaural system, Pair bonds it, and Connected
 * adds connecting and waiting. Until is the common polling wait with a final assertion.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using Android.OS;
using Norlebex.Sdk;
using SdkManager;
using Xunit;

namespace Tests.NorlebexSdk
{
    // The SDK, SDKManager.Instance and the simulated radio are shared, so these run one at a time.
    [Collection("Android host")]
    public class NorlebexSdkTests
    {
        /// <summary>
        /// Company id written into both simulated aids' settings.
        /// </summary>
        const ushort Norlebex = 642;

        /// <summary>
        /// Registers and selects the manufacturer, then clears the SDK's pairings on the UI thread
        /// before resetting the radio. This leaves each test with no paired devices and no
        /// simulated peripherals.
        /// </summary>
        internal static async Task<NorlebexManufacturer> Maker()
        {
            NorlebexManufacturer.Register();
            var maker = (NorlebexManufacturer)Manufacturer.GetManufacturer("NORLEBEX");
            await SDKManager.Instance.SelectManufacturer(maker);
            await UiThreadRunner.Run(() => NorlebexManufacturer.Api.RemoveAllPairings());
            SimulatedBluetooth.Reset();
            return maker;
        }

        /// <summary>
        /// Left aid: battery 70, programs 1 and 8, 7200 s of logged usage. Right aid: IsLeft false,
        /// a serial differing only in its last byte, and the usage given (none when null).
        /// </summary>
        static (SimulatedPeripheral left, SimulatedPeripheral right) AddPair(int? rightUsage = null)
        {
            var left = SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:01:01", Name = "Left aid", CompanyId = Norlebex, Serial = new byte[] { 1, 2, 3, 4, 5 }, BatteryLevel = 70, AvailablePrograms = new byte[] { 1, 8 }, UsageSeconds = 7200 });
            var right = SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:01:02", Name = "Right aid", CompanyId = Norlebex, IsLeft = false, Serial = new byte[] { 1, 2, 3, 4, 6 }, AvailablePrograms = new byte[] { 1, 8 }, UsageSeconds = rightUsage });
            return (left, right);
        }

        /// <summary>
        /// Polls up to 500 times at 20 ms, about 10 s, and stops as soon as the condition holds.
        /// The closing assertion turns a condition that never comes true into a test failure
        /// instead of a silent pass.
        /// </summary>
        static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
                await Task.Delay(20);
            Assert.True(condition());
        }

        static async Task<NorlebexHearingSystem> Discover(NorlebexManufacturer maker)
        {
            NorlebexHearingSystem system = null;
            // Only a system that is complete and has both sides is kept; partial systems reported
            // earlier in the scan are ignored.
            maker.DeviceScanner.OnHearingSystemDiscovered += s => { if (s.IsComplete && s.HasLeft && s.HasRight) system = (NorlebexHearingSystem)s; };
            maker.DeviceScanner.Start();
            await Until(() => system != null);
            maker.DeviceScanner.Stop();
            return system;
        }

        static async Task<PairingState> Pair(NorlebexManufacturer maker, NorlebexHearingSystem system)
        {
            var ended = new TaskCompletionSource<PairingState>();
            // Only the two end states settle the task. TrySetResult keeps a second end state from
            // throwing, and WaitAsync fails the test with a timeout if neither arrives within 10
            // s.
            Action<PairingState> changed = state => { if (state == PairingState.Success || state == PairingState.Failed) ended.TrySetResult(state); };
            maker.DevicePairer.OnPairingStateChanged += changed;
            maker.DevicePairer.Pair(system);
            var result = await ended.Task.WaitAsync(TimeSpan.FromSeconds(10));
            maker.DevicePairer.OnPairingStateChanged -= changed;
            return result;
        }

        /// <summary>
        /// The pairing result is not checked here; a failed pair shows up as the connection wait in
        /// Until failing.
        /// </summary>
        internal static async Task<NorlebexHearingSystem> Connected(NorlebexManufacturer maker, int? rightUsage = null)
        {
            AddPair(rightUsage);
            var system = await Discover(maker);
            await Pair(maker, system);
            system.Connect();
            await Until(() => system.ConnectionState == ConnectionState.Connected);
            return system;
        }

        [Fact]
        public async Task RegisterAndInitGetTheSdk()
        {
            var maker = await Maker();

            Assert.Same(maker, SDKManager.Instance.Manufacturer);
            Assert.Equal(ManufacturerNameType.Norlebex, maker.Name);
            Assert.Empty(NorlebexManufacturer.Api.PairedDevices);
        }

        [Fact]
        public async Task DiscoversAndPairsABinauralPair()
        {
            var maker = await Maker();
            var (left, right) = AddPair();

            var system = await Discover(maker);
            // The name joins both sides, each prefixed with its side.
            Assert.Equal("Left Left aid / Right Right aid", system.BluetoothName);
            Assert.Equal(PairingState.Success, await Pair(maker, system));

            Assert.Same(system, SDKManager.Instance.PairedDevice);
            Assert.Equal(Android.Bluetooth.Bond.Bonded, left.BondState);
            Assert.Equal(Android.Bluetooth.Bond.Bonded, right.BondState);
            // Serials come back as hex of the five bytes from AddPair, sorted so the order in
            // which the sides were paired does not matter.
            Assert.Equal(new[] { "0102030405", "0102030406" }, NorlebexManufacturer.Api.PairedDevices.Select(d => d.SerialNumber).OrderBy(s => s));
        }

        [Fact]
        public async Task ConnectsSetsVolumeAndSwitchesProgram()
        {
            var system = await Connected(await Maker());
            // Index 0 is the left aid and index 1 the right, in the order AddPair adds them.
            var left = SimulatedBluetooth.Peripherals[0];
            var right = SimulatedBluetooth.Peripherals[1];

            system.LeftVolume = system.LeftMaxVolume;
            // At maximum volume the left aid's MicAttenuation byte reads 8.
            await Until(() => left.Find(SimulatedHearingAid.MicAttenuation).Value[0] == 8);

            // Advertised programs 1 and 8 give two programs; choosing the second writes the value
            // 1, not 8, to both aids.
            Assert.Equal(2, system.Programs.Count);
            system.ActiveProgram = system.Programs[1];
            await Until(() => left.Find(SimulatedHearingAid.CurrentActiveProgram).Value[0] == 1 && right.Find(SimulatedHearingAid.CurrentActiveProgram).Value[0] == 1);
        }

        [Fact]
        public async Task ReadsBatteryAndDataLoggingUsage()
        {
            var system = await Connected(await Maker());

            await Until(() => system.LeftBatteryInfo.LevelPercentage == 70);
            await Until(() => system.Usage.HearingAidUsageTimeLeft.Value == 7200);
            Assert.Equal(new DateTime(2020, 1, 1), system.Usage.FittingDate);
            // The right aid logs nothing.
            Assert.True(system.Usage.HearingAidUsageTimeRight.IsDefault);
        }

        [Fact]
        public async Task AnAidDroppingBeforeItsUsageReadStillLetsTheOtherEarBeRead()
        {
            var maker = await Maker();
            // The right aid gets 3600 s so its usage read has something to return.
            var (left, _) = AddPair(rightUsage: 3600);
            var system = await Discover(maker);
            await Pair(maker, system);
            // The programs are filled on the UI thread right before the connection's usage refresh
            // asks for the left log; work posted here runs before that request reaches the aid.
            var dropped = false;
            system.Programs.CollectionChanged += (s, e) =>
            {
                if (dropped) return;
                dropped = true;
                new Handler(Looper.MainLooper).Post(() =>
                {
                    left.InRange = false;
                    // Spinning on the main looper holds back other UI-thread work until the SDK
                    // reports the left side gone, or 5 s pass.
                    SpinWait.SpinUntil(() => !system.IsLeftConnected, 5000);
                });
            };

            system.Connect();
            await Until(() => !left.InRange && !system.IsLeftConnected);
            // The left aid returns to range, and the test waits for it to reconnect before timing
            // the stalled read.
            left.InRange = true;
            await Until(() => system.IsLeftConnected);

            // The left read is never answered; the right one follows once its wait ends.
            await Task.Delay(TimeSpan.FromSeconds(10));
            await Until(() => system.Usage.HearingAidUsageTimeRight.Value == 3600);
        }

        [Fact]
        public async Task PairingARefusingAidFails()
        {
            var maker = await Maker();
            var (_, right) = AddPair();
            // One side refusing the bond is enough to fail the pairing of the whole system.
            right.AcceptsBond = false;

            var system = await Discover(maker);

            Assert.Equal(PairingState.Failed, await Pair(maker, system));
        }

        [Fact]
        public async Task AnAidLeavingRangeClosesItsSide()
        {
            var system = await Connected(await Maker());

            // Index 1 is the right aid added by AddPair.
            SimulatedBluetooth.Peripherals[1].InRange = false;

            await Until(() => system.ConnectionState == ConnectionState.LeftNotConnected);
            Assert.True(system.IsLeftConnected);
            Assert.False(system.IsRightConnected);
        }

        [Fact]
        public async Task BluetoothSwitchedOffLeavesTheSystemNotConnected()
        {
            var system = await Connected(await Maker());

            SimulatedBluetooth.SetEnabled(false);

            await Until(() => system.ConnectionState == ConnectionState.NotConnected);
            // The radio is switched back on because the SDK and radio are shared with the other
            // tests in the collection.
            SimulatedBluetooth.SetEnabled(true);
        }
    }
}
