/*
 * Binds one hearing instrument to one HI platform: attaching passes identifiers of a bimodally
 * paired device and an optional trusted bond, and can skip the security status check; detaching
 * takes a flag saying whether to forget the instrument.
 */
namespace Model
{
    using BLE.HI;
    using System.Threading.Tasks;

    public interface IHIPlatformBinding
    {
        IHearingInstrument HearingInstrument { get; }
        IHIPlatform HIPlatform { get; }

        Task AttachHearingInstrumentToHIPlatform(IHearingInstrument hearingInstrument, IHIPlatform hiPlatform, bool skipSecurityStatusCheck, 
                                                       string bimodallyPairedDeviceUUID, string bimodallyPairedDeviceOwnId, TrustedBondInformation? trustedBondInformationParam = null);

        void DetachHearingInstrumentFromHIPlatform(bool forget);
    }
}
