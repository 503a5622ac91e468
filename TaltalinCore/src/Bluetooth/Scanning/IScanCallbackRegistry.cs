/*
 * Contract that holds the scan status and accepts raw Plugin.BLE devices reported as discovered
 * hearing aids.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace Taltalin.Core.Bluetooth.Scanning
{
    interface IScanCallbackRegistry
    {
        ScanStatus ScanStatus { get; set; }
        void NotifyHearingAidDiscovered(IDevice device);
    }

}
