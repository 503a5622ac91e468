/*
 * Drives FirmwareUpdateManager against a simulated hearing aid on the Android host. Connected
 * starts the simulated system with the given settings, clears any kept bond for the aid, discovers
 * it and waits for the bond, then builds the manager from the model and the platform singletons.
 * The tests apply an update and check the image the aid received, the progress reports and the
 * idle status. They also check that stored recovery info puts a new manager into AwaitingRecovery,
 * and that a wrong target or a disabled aid makes the update fail. Teardown is handed to
 * ConnectionTests so each test leaves the shared host as those tests do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using BLE;
using BLE.HI;
using Common;
using CyveZo.XPlatform.CommonDataFormatAPI.Models;
using Model;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// Sharing the Android host collection makes xUnit run these tests one at a time with the other
    /// host tests, which use the same simulated radio and singletons.
    /// </summary>
    [Collection("Android host")]
    public class FirmwareUpdateTests : IAsyncLifetime
    {
        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>
        /// A new ConnectionTests instance is built only to run its DisposeAsync, the same cleanup
        /// the connection tests use.
        /// </summary>
        public Task DisposeAsync() => new ConnectionTests().DisposeAsync();

        /// <summary>
        /// Returns a manager over a connected system and the left instrument of its live hearing
        /// system. Clearing the stored bond before discovery means the wait below can end only on a
        /// bond made by this connection, not on one left from an earlier test.
        /// </summary>
        static async Task<(FirmwareUpdateManager manager, IHearingInstrument left)> Connected(HearingAidSettings settings)
        {
            var (connections, model, aid) = await ConnectionTests.Start(settings);
            DeviceStorage.GetInstance().ClearTrustedBondInformation(aid.UUID);
            await ConnectionTests.Discover(connections, aid);
            // The system reports itself complete while the manager is still attaching the aid; it keeps the aid's
            // bond once done, and an update begun before that meets the link the attaching still uses.
            for (var i = 0; i < 50 && connections.GetTrustedBondInformation(aid.UUID) == null; i++)
                await Task.Delay(100);
            // The wait gives up after 50 tries of 100 ms, about five seconds, and the manager is
            // built either way, so a bond that never comes shows up as a failing update rather
            // than failing here.
            var manager = new FirmwareUpdateManager(model, await Singleton.Get<IBLEManager>(), await Singleton.Get<IHIPlatformDeviceManager>(), connections);
            return (manager, model.LiveHearingSystem.HILeft);
        }

        /// <summary>
        /// Collects every progress report in arrival order; the lock keeps concurrent Report calls
        /// from corrupting the list.
        /// </summary>
        sealed class Reports : List<FirmwareUpdateProgress>, IProgress<FirmwareUpdateProgress>
        {
            public void Report(FirmwareUpdateProgress value) { lock (this) Add(value); }
        }

        [Fact]
        public async Task AnUpdateIsWrittenToTheAidInDFUModeWithRisingProgress()
        {
            // RemoteFirmwareUpdate on is what lets this aid take the update; the last test shows
            // the same call failing without it.
            var settings = new HearingAidSettings { RemoteFirmwareUpdate = true };
            var (manager, left) = await Connected(settings);
            // 500 bytes counting up and wrapping at 256, so a chunk that is dropped, repeated or
            // out of order gives a different array in the later comparison with settings.Firmware.
            var image = Enumerable.Range(0, 500).Select(i => (byte)i).ToArray();
            var firmware = new FirmwareUpdateData { FirmwareVersion = "2.0", FirmwareCertificate = Convert.ToBase64String(new byte[200]) };
            // The image goes in two chunks, 400 bytes then 100, each with ChunkDataLength equal to
            // its Data length, so the aid must join them in order to end up equal to image.
            firmware.FirmwareChunks.Add(new FirmwareChunk { Data = image.Take(400).ToArray(), ChunkDataLength = 400 });
            firmware.FirmwareChunks.Add(new FirmwareChunk { Data = image.Skip(400).ToArray(), ChunkDataLength = 100 });
            var reports = new Reports();

            await manager.ApplyFirmwareUpdateAsync(left.Info.HIID, firmware, reports);

            Assert.Equal(FirmwareUpdateManagerFirmwareUpdateIdleStatus.Ok, manager.FirmwareUpdateIdleStatus);
            Assert.Equal(image, settings.Firmware);
            Assert.Equal(HearingInstrumentState.Connected, left.State);
            // Idle reports are left out. The remaining percentages must already be in ascending
            // order, and the last must exceed 0.9. The assert message lists every report, for
            // diagnosing a failure.
            var percentages = reports.Where(p => p.Phase != FirmwareUpdateManagerFirmwareUpdatePhase.Idle).Select(p => p.PercentageCompleted).ToList();
            Assert.Equal(percentages.OrderBy(p => p), percentages);
            Assert.Contains(reports, p => p.Phase == FirmwareUpdateManagerFirmwareUpdatePhase.WritingChunks);
            Assert.True(percentages.Last() > 0.9, string.Join(" ", reports));
        }

        [Fact]
        public async Task AnUpdateLeftUnfinishedAwaitsRecoveryUntilCancelled()
        {
            // The first connection only supplies the left aid's HIID, used to store recovery info
            // for the left side that says critical changes were made.
            var (_, left) = await Connected(new HearingAidSettings());
            FirmwareUpdateRecoveryInfo.Set(new FirmwareUpdateRecoveryInfo(HearingInstrumentSide.Left, left.Info.HIID, new TrustedBondInformation(0), false, true));
            // A second Connected builds a new manager, which must pick up the stored recovery info
            // and enter AwaitingRecovery without any update being applied.
            var (manager, _) = await Connected(new HearingAidSettings());
            FirmwareUpdateRecoveryInfo? required = null;
            manager.FirmwareUpdateRecoveryRequired += info => required = info;

            Assert.Equal(FirmwareUpdateManagerState.AwaitingRecovery, manager.FirmwareUpdateManagerState);
            Assert.True(required.Value.CriticalChangesMade);
            // The aid still runs normal firmware, so the recovery probe reports it found in normal
            // mode.
            Assert.Equal(FirmwareUpdateManagerHIMode.HIFoundInNormalMode, await manager.GetFirmwareUpdateRecoveryHIModeAsync());

            // Cancelling returns the manager to Idle and erases the stored recovery info, so later
            // tests start with no pending recovery.
            manager.CancelFirmwareUpdateRecovery();
            Assert.Equal(FirmwareUpdateManagerState.Idle, manager.FirmwareUpdateManagerState);
            Assert.Null(FirmwareUpdateRecoveryInfo.Get());
        }

        [Fact]
        public async Task AnUpdateNeedsAnInstrumentOfTheSystemWithRemoteUpdateOn()
        {
            var (manager, left) = await Connected(new HearingAidSettings());
            // The same data goes to both calls below, so only the target instrument differs
            // between them.
            var firmware = new FirmwareUpdateData { FirmwareCertificate = "AQID" };

            // 20 bytes that match no connected aid's HIID are rejected as a wrong argument, and
            // the idle status records FailedWrongArgument.
            await Assert.ThrowsAsync<ArgumentException>(() => manager.ApplyFirmwareUpdateAsync(new byte[20] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 }, firmware));
            Assert.Equal(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedWrongArgument, manager.FirmwareUpdateIdleStatus);

            // The real HIID, but this aid was set up with RemoteFirmwareUpdate off, so the call is
            // an invalid operation and the manager stays Idle.
            await Assert.ThrowsAsync<InvalidOperationException>(() => manager.ApplyFirmwareUpdateAsync(left.Info.HIID, firmware));
            Assert.Equal(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedInvalidOperation, manager.FirmwareUpdateIdleStatus);
            Assert.Equal(FirmwareUpdateManagerState.Idle, manager.FirmwareUpdateManagerState);
        }
    }
}
