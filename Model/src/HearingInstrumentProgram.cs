/*
 * Enumerations describing a hearing instrument program's slot, category, attached device,
 * accessory and microphone input mode, plus two parameterless program-change callbacks.
 */
namespace Model
{
    using BLE.HI;
    using Persistence;
    using System;

    /// <summary>
    /// Values are sparse (1, 200, 201, 255), so default(ProgramCategory), which is 0, names no
    /// member; the obsolete DeviceDAI shares 255 with DeviceAudioInput.
    /// </summary>
    public enum ProgramCategory
    {
        NoDevice = 1,
        DeviceTelecoil = 200,
        DeviceStreamer = 201,
        DeviceAudioInput = 255,
        [Obsolete("Depricated, please use DeviceAudioInput instead")]
        DeviceDAI = DeviceAudioInput,
    }

    public enum ProgramDeviceType
    {
        NoDevice = 0, 
        Telecoil = 1,
        StreamerSAS = 2,
        StreamerSpouseMic = 3,
        DAI = 4
    }

    public enum ProgramAccessoryType
    {
        NoAccessory = 0,
        SASType1 = 1,
        SpouseMicType1 = 2,
        SASType2 = 3,
        SpouseMicType2 = 4,
        SpouseMicProType2 = 5,
        SpouseMicMicroType2 = 6
    }

    /// <summary>
    /// The numbering has gaps, so casting a number such as 9 yields a ProgramInputMode with no
    /// name.
    /// </summary>
    public enum ProgramInputMode
    {
        NoInputMode = 0,
        InputMode7 = 7,
        Omni = 8,
        AdaptiveDirectionality = 10,
        Softswitching = 11,
        InputMode14 = 14,
        BinauralDirectionality = 15
    }

    /// <summary>
    /// P1 to P4 occupy 0 to 3, NotUsed sits at 4, and the entries from 5 to 10 name fixed special
    /// slots.
    /// </summary>
    public enum ProgramIndex
    {
        P1 = 0,
        P2 = 1,
        P3 = 2,
        P4 = 3,
        NotUsed = 4,        
        AutoPhone = 5,
        StreamerA = 6,
        StreamerB = 7,
        StreamerC = 8,
        IPhone = 9,
        BTB = 10,
    }

    public delegate void ProgramChangeInitiated();
    public delegate void ProgramChangeCompleted();
}
