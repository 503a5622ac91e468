namespace Foundation.Core.BusinessLayer.Commands
{
    /// <summary>
    /// Whether the hearing instrument plays a sound when it applies a command (bit 7 of byte 2).
    /// </summary>
    public enum SoundIndicator
    {
        NoSound = 0,
        SlideTone = 1,
        Beep = 2
    }

    /// <summary>
    /// Bits of byte 1 of an advanced control command, ORed with the command id.
    /// </summary>
    public enum EnumTrigger
    {
        DirectExecution = 0x00,
        Optional = 0x80
    }

    public enum EnumAck
    {
        WithAcknowledgement = 0x00,
        Optional = 0x40
    }

    /// <summary>
    /// How a command reaches its characteristic.
    /// </summary>
    public enum EnumBleOperation
    {
        Write = 0,
        Read,
        Notification
    }

    public enum EnumObleMuteState : byte
    {
        Off = 0,
        On = 1
    }

    public enum EnumPhoneClipRemoteMicState : byte
    {
        Off = 0,
        On = 1
    }

    /// <summary>
    /// Kind of a device bonded to the hearing instrument, as the bonding service reports it.
    /// </summary>
    public enum EnumBondedDeviceType
    {
        Unknown = 0,
        PhoneClip = 1,
        VcsStreaming = 2,
        TvBox = 3
    }

    /// <summary>
    /// Audio source the hearing instrument is streaming from (the active program info field).
    /// </summary>
    public enum EnumAudioStreamingSource
    {
        Hearing_device_mic = 0,
        BluetoothPhone = 1,
        BluetoothTVBOX = 2,
        MFI = 3,
        Tinnitus = 4
    }

    /// <summary>
    /// iZoom values of the adaptive directional microphone settings the generic programs use.
    /// </summary>
    public enum EnumIzoomValue
    {
        ADIzoomOutdoorValue = 6,
        ADIzoomGroupValue = 7,
        ADIzoomRestaurantValue = 8
    }

    /// <summary>
    /// RF operating modes an RF op mode command sets.
    /// </summary>
    public enum EnumRfOpMode : byte
    {
        RfBinauralProgram = 1,
        LeftRightOn = 2
    }

    public enum EnumNeleCommand : byte
    {
        Deactivate = 0,
        Activate = 1
    }

    public enum EnumStreamingCommand : byte
    {
        Stop = 0,
        Start = 1
    }
}
