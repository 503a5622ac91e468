/*
 * Starts and stops TV box streaming, reports its state, and returns the TV box as a BondedDevice.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public interface ITvBoxManager
    {
        void StartStreaming();

        void StopStreaming();

        bool IsStreamingActive();

        bool IsTvBoxAvailable();

        BondedDevice GetTvBox();
    }
}
