/*
 * Names the function codes that a command's first byte can take, then gives some of them a second
 * name; an alias is the same byte, so code may use either spelling.
 */
namespace Foundation.Core.BusinessLayer.Commands
{
    /// <summary>
    /// First byte of an advanced control command: the function the hearing instrument applies the
    /// command id to (the simulated device reads "0x0103" as classifier 0x01, command id 3).
    /// </summary>
    public enum EnumCommandClassifier : byte
    {
        None = 0x00,
        Volume = 0x01,
        SoundControl = 0x02,
        Program = 0x03,
        Tinnitus = 0x04,
        IZoom = 0x05,
        FourBandEqualizer = 0x06,
        EnableSystemSound = 0x07,
        CrossVolume = 0x08,
        BasicFitting = 0x09,
        BatteryStatus = 0x0A,
        ReceiverMute = 0x0B,
        RfOpMode = 0x0C,
        TvBoxStreaming = 0x0D,
        Pairing = 0x0E,
        /// <summary>
        /// The codes are sparse: a byte from 0x0F to 0x13 casts to an unnamed value, not to None.
        /// </summary>
        Slnf = 0x14,
        PowerOnDelay = 0x19,
        Aad = 0x1C,
        LowBatteryInterval = 0x20,
        Set_CIC_Protection = 0x30,
        Set_Cosmetics = 0x31,
        Set_MPO = 0x32,
        Set_Bass = 0x33,
        Set_Treble = 0x34,
        Set_DetectorCurve = 0x35,
        Set_ListenAmigo = 0x36,
        Set_ListenClarity = 0x37,
        Set_ListenVolume = 0x38,
        Set_ListenSoftness = 0x39,
        Set_EchoCancellation = 0x3A,
        Set_SipAid = 0x3B,
        Set_SipBalance = 0x3C,
        RequestProgramXIaAffectingFields = 0x3D,

        /// <summary>
        /// Each alias shares its target's value, so a switch cannot list both as cases, and
        /// ToString may print either name.
        /// </summary>
        VolumeCommand = Volume,
        ProgramCommand = Program,
        TinnitusCommand = Tinnitus,
        ReceiverMuteCommand = ReceiverMute,
        AcousticPairingCommand = Pairing,
        ObeFourBandEqualizerControlCommand = FourBandEqualizer,
        RfOnOff = RfOpMode,
        CrosVolume = CrossVolume
    }
}
