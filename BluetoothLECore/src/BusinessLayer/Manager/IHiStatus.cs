/*
 * Read-only view of current Hi state: program, zoom and sound balance values, mic and receiver
 * mute flags, streaming source and CrosVcValue.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public interface IHiStatus
    {
        Program CurrentProgram { get; }
        int CurrentIzoomValue { get; }
        int CurrentSoundBalanceValue { get; }
        bool IsMicMuted { get; }
        bool IsReceiverMuted { get; }
        EnumAudioStreamingSource AudioStreamingSource { get; }
        int CrosVcValue { get;  }
    }
}
