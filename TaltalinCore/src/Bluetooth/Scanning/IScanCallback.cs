/*
 * Contract with a settable scan status and two handler lists, one for scan status changes and one
 * receiving each discovered HearingAid, each with register, unregister and clear-all methods.
 */
using System;
using Taltalin.Core.Devices;



namespace Taltalin.Core.Bluetooth.Scanning
{
    interface IScanCallback
    {
        ScanStatus ScanStatus { get; set; }
        void RegisterStatusChanged(Action<ScanStatusChangedArgs> action);
        void UnregisterStatusChanged(Action<ScanStatusChangedArgs> action);
        void UnregisterAllStatusChanged();
        void RegisterHearingAidDiscovered(Action<HearingAid> action);
        void UnregisterHearingAidDiscovered(Action<HearingAid> action);
        void UnregisterAllHearingAidDiscovered();
    }
}
