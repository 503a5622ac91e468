/*
 * Describes one hearing instrument program: its slot, environment identifiers, input mode,
 * category and attached device or accessory, with flags classifying it as manual, automatic or
 * streaming, plus the advanced features it inherits. Name is writable while OriginalName is
 * read-only, and the last known microphone and device volumes can be stored back on the program.
 */
namespace Model
{
    using BLE.HI;
    using System.ComponentModel;

    public interface IProgram : INotifyPropertyChanged, IAdvancedFeatures
    {
        ProgramIndex Index { get; }

        uint NativeEnvironmentId { get; }

        uint UnifiedEnvironmentId { get; }

        ProgramInputMode InputMode { get; }

        string Name { get; set; }

        string OriginalName { get; }

        ProgramCategory Category { get; }

        ProgramAccessoryType AccessoryType { get; }

        bool HasDevice { get; }

        ProgramDeviceType DeviceType { get; }

        bool IsManualProgram { get; }

        bool IsAutoDAIManualProgram { get; }

        bool IsStreamingProgram { get; }

        bool IsAutoProgram { get; }

        bool IsFitted { get; }

        bool IsAvailable { get; }

        Volume LastKnownMicrophoneVolume { get; set; }

        Volume LastKnownDeviceVolume { get; set; }
    }

}
