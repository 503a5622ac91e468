/*
 * Reads, caches and sets the Oble volume, with per-device registration. SendObleVolumeCommand
 * takes an int slider value, while IBleDeviceAccess sends a byte with a mute state.
 */
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IObleVolumeManager
    {
        int ObleStepCount { get; }
        Task<int> ReadObleVolume();
        int GetLatestObleVolume();

        Task<bool> RegisterObleVolume(IDevice hi);
        Task UnRegisterObleVolume(IDevice hi);

        void SendObleVolumeCommand(int obleSliderValue);
    }
}
