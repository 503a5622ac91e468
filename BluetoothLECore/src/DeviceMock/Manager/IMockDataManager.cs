/*
 * Declares loading and saving of mock data, with a settable configuration path.
 */
using BluetoothLE.Core.DeviceMock.Data;

namespace BluetoothLE.Core.DeviceMock.Manager
{
    public interface IMockDataManager
    {
        string ConfigPath { get; set; }
        IMockData MockData { get; }

        void LoadMockData();
        bool SaveMockData();
    }
}
