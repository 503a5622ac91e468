/*
 * Contract for per-ear active program info from Hi devices: a live read over Bluetooth, the last
 * known copy, a refresh timer, saving, and per-device registration for updates. Results are keyed
 * by EnumEarSide, so each side has at most one entry.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.Configuration;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IActiveProgramInfoManager
    {
        Task<Dictionary<EnumEarSide, ActiveProgramInfo>> ReadActiveProgramInfo();
        Dictionary<EnumEarSide, ActiveProgramInfo> GetLatestActiveProgramInfo();
        void StartActiveProgramInfoTimer();
        void SaveActiveProgramInfo(Dictionary<EnumEarSide, ActiveProgramInfo> activeProgramInfos);

        Task<bool> RegisterActiveProgramInfo(IDevice hi);
        Task UnRegisterActiveProgramInfo(IDevice hi);
    }
}
