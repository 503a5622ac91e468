/*
 * Tests the passcode bond and the encrypted handle commands against the simulated instrument.
 * Connect puts a HandleBasedInstrument on the peripheral before connecting, so its characteristics
 * are present at discovery, then hands the connected device to the device manager. One test bonds
 * and then reads and writes a volume, one gives a wrong passcode, and one checks that gain data
 * comes from the active program's slice.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using BLE;
using BLE.HI;
using Xunit;

namespace Tests.BLE
{
    // The simulated hearing aid with the handle-based command interface (HandleBasedInstrument).
    [Collection("Android host")]
    public class TrustedBondTests
    {
        static readonly Guid HiState = new Guid("df214001-2515-4fdb-8886-f12c4d67927c");
        static readonly Guid GainData = new Guid("df212102-2515-4fdb-8886-f12c4d67927c");
        static readonly Guid AllGainData = new Guid("df212103-2515-4fdb-8886-f12c4d67927c");

        static async Task<(IHIPlatform platform, SimulatedPeripheral peripheral)> Connect(HearingAidSettings settings)
        {
            var (aid, _, peripheral) = await CharacteristicsPlatformTests.Find(settings);
            // The instance is not stored; the Written handler it installs keeps it alive and
            // active for the whole test.
            new HandleBasedInstrument(peripheral, "1234");
            await aid.Connect(5000);
            return (await (await CharacteristicsPlatformTests.DeviceManager()).Connect(aid), peripheral);
        }

        [Fact]
        public async Task PasscodeBondEncryptsHandleReadsAndWrites()
        {
            var (platform, peripheral) = await Connect(new HearingAidSettings { MicAttenuation = 5 });
            Assert.Equal(HIInterfaceType.Palpatine5Handles, platform.InterfaceType);
            Assert.Equal(HIPlatformTrustedBondMethod.Passcode, platform.TrustedBondMethod);

            var bond = await platform.CreateTrustedBondUsingPasscode("1234");
            // Seven is the default SharedAppIndex that the instrument encrypts into its success
            // reply.
            Assert.Equal(7, bond.SharedAppIndex);
            Assert.Equal(HIPlatformConnectionState.TrustedConnected, platform.State);

            var volume = await platform.Get<GNMicAttenuation>();
            await volume.Read();
            Assert.Equal(5, volume.GetMicrophoneAttenuation());
            await volume.SetMicrophoneAttenuation(9);
            await volume.Read();
            Assert.Equal(9, volume.GetMicrophoneAttenuation());
            Assert.Equal(new byte[] { 9 }, peripheral.Find(SimulatedHearingAid.MicAttenuation).Value);

            // Removing the characteristic keeps its handle in the description but leaves Find with
            // nothing to return, so the instrument sends its invalid-handle notification.
            peripheral.Services.First(s => s.Uuid == GNConstants.GNService).Characteristics.Remove(peripheral.Find(HiState));
            var state = await platform.Get<GNHiState>();
            var error = await Assert.ThrowsAsync<HIPlatformException>(() => state.Read());
            Assert.Equal("Invalid handle", error.ErrorMessage);
        }

        [Fact]
        public async Task WrongPasscodeIsRefused()
        {
            var (platform, _) = await Connect(new HearingAidSettings());

            // A different passcode gives different session keys, so the instrument's greeting
            // check fails and it notifies the refusal code.
            var error = await Assert.ThrowsAnyAsync<AuthException>(() => platform.CreateTrustedBondUsingPasscode("4321"));
            Assert.Equal(AuthException.FAIL_APP_AUTH_PASSCODE_NOT_ACCEPTED, error.ErrorCode);
            Assert.NotEqual(HIPlatformConnectionState.TrustedConnected, platform.State);
        }

        [Fact]
        public async Task P6GainDataIsTheActiveProgramsSliceOfAllGainData()
        {
            var (platform, peripheral) = await Connect(new HearingAidSettings { CurrentProgram = 1 });
            // With 12 bytes per program, program 1's slice starts at offset 12, which is where the
            // four test bytes go.
            var all = new byte[132];
            new byte[] { 0x1E, 0x33, 0x16, 0x0F }.CopyTo(all, 12);
            peripheral.Find(AllGainData).Value = all;
            await platform.CreateTrustedBondUsingPasscode("1234");

            var gain = await platform.Get<GNGainData>();
            await gain.Read();
            var info = gain.GetGainInfo();
            Assert.True(info.IsP6);
            Assert.Equal("B=-2 M= 1 T= 3 C=1000,3000\nHnd 1 2 3 4 5 6 7 8: Def.\nHnd 0: S= 1 L=-1", info.ToString());

            info.Treble = -24;
            await gain.SetGainInfo(info);
            // Only the second byte differs from the slice that was read. The written value is the
            // whole 12-byte slice, including its trailing zeros.
            Assert.Equal(new byte[] { 0x1E, 0x3A, 0x16, 0x0F, 0, 0, 0, 0, 0, 0, 0, 0 }, peripheral.Find(GainData).Value);
        }
    }
}
