using System.Collections.Generic;
using Foundation.Core.BusinessLayer.Configuration;

namespace Foundation.Core.BusinessLayer.Commands
{
    /// <summary>
    /// A generic command: what to do (CommandType), its values and the ear side. The Bluetooth LE
    /// and acoustic command factories turn it into their own commands. A byte given before the
    /// command kind is a command id. Without an ear side the command is for both ears; without a
    /// mode (None) the command processor follows the configured mode.
    /// </summary>
    public class Command : ICommand
    {
        public Command(EnumCommand commandType)
        {
            CommandType = commandType;
        }

        public Command(EnumCommand commandType, byte value) : this(commandType)
        {
            Value1 = value;
        }

        public Command(EnumCommand commandType, byte value, EnumEarSide hiSide) : this(commandType, value)
        {
            HiSide = hiSide;
        }

        public Command(EnumCommand commandType, byte value, EnumAppMode appMode) : this(commandType, value)
        {
            AppMode = appMode;
        }

        public Command(EnumCommand commandType, byte value, EnumEarSide hiSide, EnumAppMode appMode)
            : this(commandType, value, hiSide)
        {
            AppMode = appMode;
        }

        public Command(EnumCommand commandType, byte value, SoundIndicator soundIndicator) : this(commandType, value)
        {
            SoundIndicator = soundIndicator;
        }

        public Command(EnumCommand commandType, byte value1, byte value2) : this(commandType, value1)
        {
            Value2 = value2;
        }

        public Command(EnumCommand commandType, byte volumeLevel, EnumObleMuteState muteState) : this(commandType)
        {
            VolumeLevel = volumeLevel;
            MuteState = muteState;
        }

        public Command(EnumCommand commandType, byte bondRequest, byte deviceHandle, EnumEarSide hiSide)
            : this(commandType)
        {
            BondRequest = bondRequest;
            DeviceHandle = deviceHandle;
            HiSide = hiSide;
        }

        public Command(EnumCommand commandType, IDictionary<EnumFourBandEqualizer, int> fourBandEqualizer,
            EnumEarSide hiSide) : this(commandType)
        {
            FourBandEqualizer = fourBandEqualizer;
            HiSide = hiSide;
        }

        /// <summary>
        /// Basic fitting: volume, sound control and program in Value1 to Value3 (255 leaves one
        /// out), the equalizer when it is to be reset as well.
        /// </summary>
        public Command(EnumCommand commandType, byte value1, byte value2, byte value3,
            IDictionary<EnumFourBandEqualizer, int> fourBandEqualizer, EnumEarSide hiSide)
            : this(commandType, value1, value2)
        {
            Value3 = value3;
            FourBandEqualizer = fourBandEqualizer;
            HiSide = hiSide;
        }

        public Command(byte commandId, EnumCommand commandType) : this(commandType)
        {
            CommandId = commandId;
        }

        public Command(byte commandId, EnumEarSide hiSide, EnumCommand commandType) : this(commandId, commandType)
        {
            HiSide = hiSide;
        }

        public Command(byte commandId, EnumEarSide hiSide, EnumCommand commandType, EnumAppMode appMode)
            : this(commandId, hiSide, commandType)
        {
            AppMode = appMode;
        }

        public EnumCommand CommandType { get; }

        public EnumEarSide HiSide { get; set; } = EnumEarSide.Both;

        public EnumAppMode AppMode { get; } = EnumAppMode.None;

        public byte CommandId { get; }

        public byte Value1 { get; }

        public byte Value2 { get; }

        public byte Value3 { get; }

        public IDictionary<EnumFourBandEqualizer, int> FourBandEqualizer { get; }

        public SoundIndicator SoundIndicator { get; } = SoundIndicator.SlideTone;

        public byte BondRequest { get; }

        public byte DeviceHandle { get; }

        public byte VolumeLevel { get; }

        public EnumObleMuteState MuteState { get; }

        public override string ToString()
        {
            return $"CommandType={CommandType}; CommandID={CommandId}; HiSide={HiSide}; AppMode={AppMode}; " +
                   $"Value={Value1}; Value2={Value2}; Value3={Value3}";
        }
    }
}
