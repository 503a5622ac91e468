/*
 * Tests the manufacturer SDK layer against two simulated aids that form a binaural pair. The tests
 * cover registration, discovery, pairing, connection with volume, mute and program changes, the
 * streaming source, a refused bond and one ear out of range. Maker selects the manufacturer and
 * clears any pair and radio state left by earlier tests; AddPair then adds a left and a right aid
 * that share the company identifier and the program list. Discover, Pair and Connected build on
 * one another in that order. Until polls shared state, because the SDK reports changes through
 * events and properties rather than awaitable calls.
 */
using System;
using System.Threading.Tasks;
using Android.Host;
using Belmerex.Sdk;
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using Xunit;
using ConnectionState = SdkManager.ConnectionState;
using PairingState = SdkManager.PairingState;

namespace Tests.BelmerexSdk
{
    // The SDK, SDKManager.Instance and the simulated radio are shared, so these run one at a time.
    [Collection("Android host")]
    public class BelmerexSdkTests
    {
        /// <summary>
        /// Passed as each simulated aid's CompanyId.
        /// </summary>
        const ushort Belmerex = 263;
        /// <summary>
        /// The streaming test sets this characteristic's value on the left aid before connecting.
        /// </summary>
        static readonly Guid StreamStatus = new Guid("df213001-2515-4fdb-8886-f12c4d67927c");

        static async Task<BelmerexManufacturer> Maker()
        {
            // Registration must come before the lookup by name, which depends on it.
            BelmerexManufacturer.Register();
            var maker = (BelmerexManufacturer)Manufacturer.GetManufacturer("BELMEREX");
            await SDKManager.Instance.SelectManufacturer(maker);
            // Disconnecting the persisted pair runs on the UI thread and before the radio reset,
            // so no pair from the last test survives into the next.
            await UiThreadRunner.Run(() => BelmerexManufacturer.Api.DisconnectHearingAidPair());
            SimulatedBluetooth.Reset();
            return maker;
        }

        static (SimulatedPeripheral left, SimulatedPeripheral right) AddPair()
        {
            var left = SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:02:01", Name = "Left aid", CompanyId = Belmerex, Serial = new byte[] { 2, 2, 3, 4, 5 }, AvailablePrograms = new byte[] { 1, 8 } });
            var right = SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:02:02", Name = "Right aid", CompanyId = Belmerex, IsLeft = false, Serial = new byte[] { 2, 2, 3, 4, 6 }, AvailablePrograms = new byte[] { 1, 8 } });
            return (left, right);
        }

        static async Task Until(Func<bool> condition)
        {
            // Polls up to 500 times, 20 ms apart, about ten seconds in all. It then asserts once
            // more, so a condition met late still passes and one never met fails.
            for (int i = 0; i < 500 && !condition(); i++)
                await Task.Delay(20);
            Assert.True(condition());
        }

        static async Task<BelmerexHearingSystem> Discover(BelmerexManufacturer maker)
        {
            BelmerexHearingSystem system = null;
            // Ignores partial systems, so discovery waits until both the left and the right aid
            // have been seen.
            maker.DeviceScanner.OnHearingSystemDiscovered += s => { if (s.HasLeft && s.HasRight) system = (BelmerexHearingSystem)s; };
            maker.DeviceScanner.Start();
            await Until(() => system != null);
            maker.DeviceScanner.Stop();
            return system;
        }

        static async Task<PairingState> Pair(BelmerexManufacturer maker, BelmerexHearingSystem system)
        {
            var ended = new TaskCompletionSource<PairingState>();
            // Only the two final states end the wait; intermediate pairing states are ignored.
            Action<PairingState> changed = state => { if (state == PairingState.PairingCompleted || state == PairingState.PairingFailed) ended.TrySetResult(state); };
            maker.DevicePairer.OnPairingStateChanged += changed;
            maker.DevicePairer.Pair(system);
            // WaitAsync throws TimeoutException if neither final state arrives within ten seconds.
            var result = await ended.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // Removing the handler keeps handlers from earlier pairings from piling up on the
            // shared pairer.
            maker.DevicePairer.OnPairingStateChanged -= changed;
            return result;
        }

        static async Task<BelmerexHearingSystem> Connected(BelmerexManufacturer maker)
        {
            var system = await Discover(maker);
            await Pair(maker, system);
            // Connect only starts the connection; the Until below waits for both sides to be
            // connected.
            system.Connect();
            await Until(() => system.ConnectionState == ConnectionState.Connected);
            return system;
        }

        [Fact]
        public async Task RegisterAndInitActivateTheSdk()
        {
            var maker = await Maker();

            Assert.Same(maker, SDKManager.Instance.Manufacturer);
            Assert.Equal(ScanningStateEnum.Stopped, BelmerexManufacturer.Api.ScanningState.ToEnum());
            // The SDK's error for a side it has no hearing aid on is caught as BluetoothNotApplicable.
            Assert.Equal(ConnectionStateEnum.BluetoothNotApplicable, BelmerexManufacturer.Api.GetConnectionStateForSideSafe(HearingAidSide.Both));
        }

        [Fact]
        public async Task DiscoversAndPairsABinauralPair()
        {
            var maker = await Maker();
            var (left, right) = AddPair();

            var system = await Discover(maker);
            Assert.Equal("Left aid / Right aid", system.BluetoothName);
            Assert.Equal(PairingState.PairingCompleted, await Pair(maker, system));

            Assert.Same(system, SDKManager.Instance.PairedDevice);
            // The left serial {2, 2, 3, 4, 5} is persisted as two hex digits per byte, giving
            // "0202030405".
            Assert.Equal("0202030405", BelmerexManufacturer.Api.PersistedHearingAidPair.Left.SerialNumber);
            Assert.Equal(Android.Bluetooth.Bond.Bonded, left.BondState);
            Assert.Equal(Android.Bluetooth.Bond.Bonded, right.BondState);
        }

        [Fact]
        public async Task ConnectsSetsVolumeMutesAndSwitchesProgram()
        {
            var maker = await Maker();
            var (left, right) = AddPair();
            var system = await Connected(maker);

            // Maximum left volume is expected to appear as 8 in the left aid's mic attenuation
            // value.
            system.LeftVolume = system.LeftMaxVolume;
            await Until(() => left.Find(SimulatedHearingAid.MicAttenuation).Value[0] == 8);

            system.IsLeftMute = true;
            await Until(() => system.IsLeftMute);

            // The program list fills in asynchronously; both aids were given two programs.
            await Until(() => system.Programs.Count == 2);
            system.ActiveProgram = system.Programs[1];
            // Selecting the second program must reach both aids, not only the left one.
            await Until(() => left.Find(SimulatedHearingAid.CurrentActiveProgram).Value[0] == 1 && right.Find(SimulatedHearingAid.CurrentActiveProgram).Value[0] == 1);
        }

        [Fact]
        public async Task StreamingStateSetsTheStreamingSource()
        {
            var maker = await Maker();
            var (left, _) = AddPair();
            // Set before connecting, so the streaming source must come from the value read at
            // connect.
            left.Find(StreamStatus).Value = new byte[] { 3 };

            var system = await Connected(maker);

            await Until(() => system.CurrentStreamingSource == StreamingSource.Phone);
        }

        [Fact]
        public async Task PairingARefusingAidFails()
        {
            var maker = await Maker();
            var (_, right) = AddPair();
            // Only the right aid refuses the bond, and that is enough for the whole pair to fail.
            right.AcceptsBond = false;

            var system = await Discover(maker);

            Assert.Equal(PairingState.PairingFailed, await Pair(maker, system));
        }

        [Fact]
        public async Task AnEarOutOfReachLeavesTheOtherConnected()
        {
            var maker = await Maker();
            var (_, right) = AddPair();
            var system = await Connected(maker);
            // Both sides are disconnected first, so the next Connect starts with neither side
            // connected.
            system.Disconnect();
            await Until(() => !system.IsLeftConnected && !system.IsRightConnected);

            right.InRange = false;
            system.Connect();

            // The pair connects with only the left aid, while the SDK reports the right side as
            // not connected.
            await Until(() => system.ConnectionState == ConnectionState.OnlyLeftConnected);
            Assert.Equal(ConnectionStateEnum.NotConnected, BelmerexManufacturer.Api.GetConnectionStateForSideSafe(HearingAidSide.Right));
        }
    }
}
