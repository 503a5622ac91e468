/*
 * Battery levels per ear side, read live, kept as a latest copy, and delivered through per-device
 * registration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.Configuration;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IBatteryStatusManager
    {
        /// <summary>
        /// Exposed as properties, so callers can test readings against these values instead of
        /// fixed numbers.
        /// </summary>
        int InvalidBatteryLevel { get; }
        int LowBatteryThreshold { get; }
        Task<Dictionary<EnumEarSide, int>> ReadBatteryStatus();
        Task<bool> RegisterBatteryStatus(IDevice hi);
        Task UnRegisterBatteryStatus(IDevice hi);
        Dictionary<EnumEarSide, int> GetLatestBatteryStatus();
    }
}
