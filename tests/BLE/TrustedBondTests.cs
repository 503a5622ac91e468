using System.Threading.Tasks;
using BLE.HI;
using Xunit;

namespace Tests.BLE
{
    public class TrustedBondTests
    {
        // Handles are the characteristics' places in the description's hearing instrument service.
        const int ActiveProgramHandle = 1, MicAttenuationHandle = 2, GainDataHandle = 15, AllGainDataHandle = 16;

        [Fact]
        public async Task PasscodeBondEncryptsHandleReadsAndWrites()
        {
            var hi = new HandleBasedInstrument("1234");
            hi.Handles[MicAttenuationHandle] = new byte[] { 5 };
            var platform = await (await CharacteristicsPlatformTests.DeviceManager()).Connect(hi.Device);
            Assert.Equal(HIInterfaceType.Palpatine5Handles, platform.InterfaceType);
            Assert.Equal(HIPlatformTrustedBondMethod.Passcode, platform.TrustedBondMethod);

            var bond = await platform.CreateTrustedBondUsingPasscode("1234");
            Assert.Equal(7, bond.SharedAppIndex);
            Assert.Equal(HIPlatformConnectionState.TrustedConnected, platform.State);

            var volume = await platform.Get<GNMicAttenuation>();
            await volume.Read();
            Assert.Equal(5, volume.GetMicrophoneAttenuation());
            await volume.SetMicrophoneAttenuation(9);
            Assert.Equal(new byte[] { 9 }, hi.Handles[MicAttenuationHandle]);
            await volume.Read();
            Assert.Equal(9, volume.GetMicrophoneAttenuation());

            var state = await platform.Get<GNHiState>();
            var error = await Assert.ThrowsAsync<HIPlatformException>(() => state.Read());
            Assert.Equal("Invalid handle", error.ErrorMessage);
        }

        [Fact]
        public async Task WrongPasscodeIsRefused()
        {
            var hi = new HandleBasedInstrument("1234");
            var platform = await (await CharacteristicsPlatformTests.DeviceManager()).Connect(hi.Device);

            var error = await Assert.ThrowsAnyAsync<AuthException>(() => platform.CreateTrustedBondUsingPasscode("4321"));
            Assert.Equal(AuthException.FAIL_APP_AUTH_PASSCODE_NOT_ACCEPTED, error.ErrorCode);
            Assert.NotEqual(HIPlatformConnectionState.TrustedConnected, platform.State);
        }
    
        [Fact]
        public async Task P6GainDataIsTheActiveProgramsSliceOfAllGainData()
        {
            var hi = new HandleBasedInstrument("1234");
            var all = new byte[132];
            new byte[] { 0x1E, 0x33, 0x16, 0x0F }.CopyTo(all, 12);
            hi.Handles[ActiveProgramHandle] = new byte[] { 1, 0 };
            hi.Handles[AllGainDataHandle] = all;
            var platform = await (await CharacteristicsPlatformTests.DeviceManager()).Connect(hi.Device);
            await platform.CreateTrustedBondUsingPasscode("1234");

            var gain = await platform.Get<GNGainData>();
            await gain.Read();
            var info = gain.GetGainInfo();
            Assert.True(info.IsP6);
            Assert.Equal("B=-2 M= 1 T= 3 C=1000,3000\nHnd 1 2 3 4 5 6 7 8: Def.\nHnd 0: S= 1 L=-1", info.ToString());

            info.Treble = -24;
            await gain.SetGainInfo(info);
            Assert.Equal(new byte[] { 0x1E, 0x3A, 0x16, 0x0F, 0, 0, 0, 0, 0, 0, 0, 0 }, hi.Handles[GainDataHandle]);
        }
    }
}
