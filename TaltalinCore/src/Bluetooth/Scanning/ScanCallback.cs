/*
 * Holds the current scan status and two subscriber lists, one for status changes and one for
 * discovered hearing aids, and exposes them through the callback and registry interfaces. Writing
 * ScanStatus raises the status event with the old and new values. NotifyHearingAidDiscovered turns
 * a BLE device into a HearingAid and raises the discovery event. Both events are private, so
 * subscribers are added and removed only through the Register and Unregister methods.
 */
using System;
using Plugin.BLE.Abstractions.Contracts;
using Taltalin.Core.Utils;
using Foundation.Core.BusinessLayer.Configuration;
using Taltalin.Core.Devices;

namespace Taltalin.Core.Bluetooth.Scanning
{
    internal class ScanCallback : IScanCallback, IScanCallbackRegistry
    {
        private ScanStatus _scanStatus;

        public ScanStatus ScanStatus
        {
            get { return _scanStatus; }
            // Every assignment raises the event, even when the new value equals the old one, for
            // example Idle to Idle.
            set
            {
                var oldStatus = _scanStatus;
                _scanStatus = value;
                ScanStatusChanged?.Invoke(new ScanStatusChangedArgs { OldStatus = oldStatus, NewStatus = value });
            }
        }

        event Action<ScanStatusChangedArgs> ScanStatusChanged;
        event Action<HearingAid> HearingAidDiscovered;

        public ScanCallback()
        {
            // No handler can be attached yet, so this first Idle write notifies no one.
            ScanStatus = ScanStatus.Idle;
        }

        public void RegisterStatusChanged(Action<ScanStatusChangedArgs> action)
        {
            // Removing first means that registering the same delegate twice still leaves only one
            // subscription.
            ScanStatusChanged -= action;
            ScanStatusChanged += action;
        }

        public void UnregisterStatusChanged(Action<ScanStatusChangedArgs> action)
        {
            ScanStatusChanged -= action;
        }
        
        public void UnregisterAllStatusChanged()
        {
            // Delegates are immutable, so this list stays fixed while the loop unsubscribes each
            // entry from the event.
            var invocationList = ScanStatusChanged?.GetInvocationList();

            if (invocationList == null)
                return;

            foreach (var invocation in invocationList)
                ScanStatusChanged -= invocation as Action<ScanStatusChangedArgs>;
        }

        public void NotifyHearingAidDiscovered(IDevice device)
        {
            var hearingAid = ConvertToHearingAid(device);
            HearingAidDiscovered?.Invoke(hearingAid);
        }

        /// <summary>
        /// The brand comes from the app-wide brand setting, not from the device, and the device Id
        /// becomes the Guid.
        /// </summary>
        private HearingAid ConvertToHearingAid(IDevice device)
        {
            var hearingAid = new HearingAid
            {
                Brand = Converter.ConvertToHearingAidBrand(AppData.ApplicationBrand),
                Name = device.Name,
                Guid = device.Id
            };
            return hearingAid;
        }

        public void RegisterHearingAidDiscovered(Action<HearingAid> action)
        {
            HearingAidDiscovered -= action;
            HearingAidDiscovered += action;
        }

        public void UnregisterHearingAidDiscovered(Action<HearingAid> action)
        {
            HearingAidDiscovered -= action;
        }

        public void UnregisterAllHearingAidDiscovered()
        {
            var invocationList = HearingAidDiscovered?.GetInvocationList();

            if (invocationList == null)
                return;

            foreach (var invocation in invocationList)
                HearingAidDiscovered -= invocation as Action<HearingAid>;
        }
    }
}
