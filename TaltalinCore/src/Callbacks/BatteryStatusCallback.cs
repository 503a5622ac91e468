using System;
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Callbacks
{
    /// <summary>
    /// Filters notifications from the shared Bluetooth channel down to battery level and passes
    /// them on to SDK subscribers.
    /// </summary>
    internal class BatteryStatusCallback : IBleNotificationCallback, IBatteryStatusChangedCallback
    {
        /// <summary>
        /// The standard Bluetooth battery level characteristic; the comparison below is exact and
        /// case-sensitive, so the casing must match what the notification layer sends.
        /// </summary>
        private const string BatteryLevelNotificationUuid = "00002A19-0000-1000-8000-00805F9B34FB";

        private event Action<Dictionary<EnumEarSide, int>> BatteryStatusChanged;

        /// <summary>
        /// Handles the battery level notification.
        /// </summary>
        /// <param name="uuid">The uuid of the notification</param>
        /// <param name="data">The raw data of the notification</param>
        public void NotificationReceived(string uuid, object data)
        {
            // Every registered notification callback receives every notification, so anything
            // other than battery level is ignored here.
            if (!uuid.Equals(BatteryLevelNotificationUuid))
                return;

            // The dynamic cast lets the call bind at run time; data that is not a
            // Dictionary<EnumEarSide, int> throws a binder exception here.
            BatteryStatusChanged?.Invoke((dynamic)data);
        }

        /// <summary>
        /// Registers the battery status change action.
        /// </summary>
        /// <param name="action">Action to invoke when the callback is triggered.</param>
        public void RegisterNotifications(Action<Dictionary<EnumEarSide, int>> action)
        {
            // Removing before adding means registering the same delegate twice still leaves only
            // one subscription.
            BatteryStatusChanged -= action;
            BatteryStatusChanged += action;
        }

        public void UnregisterNotifications(Action<Dictionary<EnumEarSide, int>> action)
        {
            BatteryStatusChanged -= action;
        }
        
        /// <summary>
        /// Works on a snapshot of the invocation list, so removing handlers while looping is
        /// allowed.
        /// </summary>
        public void UnregisterAllNotifications()
        {
            var invocationList = BatteryStatusChanged?.GetInvocationList();

            if (invocationList == null)
                return;

            foreach (var invocation in invocationList)
                UnregisterNotifications(invocation as Action<Dictionary<EnumEarSide, int>>);
        }
    }
}
