using System;
using System.Collections.Generic;
using BluetoothLE.Core;
using BluetoothLE.Core.BusinessLayer;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer;
using Foundation.Core.BusinessLayer.Configuration;
using Taltalin.Core.Configuration;
using Taltalin.Core.Devices;
using Taltalin.Core.Utils;

namespace Taltalin.Core.Program
{
    /// <summary>
    /// Forwards active program notifications from the BLE layer to the registered handlers,
    /// ignoring every other notification id.
    /// </summary>
    internal class ActiveProgramInfoChangedCallback : IBleNotificationCallback, IActiveProgramInfoChangedCallback
    {
        // event handlers
        private event Action<Dictionary<EnumEarSide, ActiveProgramInfo>> ActiveProgramInfoReceived;

        /*
         * IBleNotificationCallback
         */

        /// <summary>
        /// Notification received callback
        /// </summary>
        /// <param name="uuid">id of the notification</param>
        /// <param name="data">data for the notification. It can be a Dictionary of Values or a Value</param>
        public void NotificationReceived(string uuid, dynamic data)
        {
            // Active program info callback (0x8B8225E0-0F0C-40BB-B422-3770FA72A864) received   
            if ((uuid != "8B8225E0-0F0C-40BB-B422-3770FA72A864") && (uuid != "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49"))
            {
                // Any other characteristic is not active program data, so passing it on would hand
                // handlers a payload of the wrong shape.
                return;
            }

            // The dynamic payload is bound to the handler type at run time; data of another shape
            // throws here instead of being ignored.
            ActiveProgramInfoReceived?.Invoke(data);
        }

        /// <summary>
        /// Registers a notification that will be called when a BLE Action is received by the device
        /// </summary>
        /// <param name="action">action to execute when notification is received</param>
        public void RegisterNotifications(Action<Dictionary<EnumEarSide, ActiveProgramInfo>> action)
        {
            // Removing first makes registration idempotent, so registering the same handler twice
            // still calls it only once per notification.
            ActiveProgramInfoReceived -= action;
            ActiveProgramInfoReceived += action;
        }

        /// <summary>
        /// Unregisters a registered notification
        /// </summary>
        /// <param name="action">action to unregister</param>
        public void UnregisterNotifications(Action<Dictionary<EnumEarSide, ActiveProgramInfo>> action)
        {
            ActiveProgramInfoReceived -= action;
        }

        /// <summary>
        /// Unregisters all notifications
        /// </summary>
        public void UnregisterAllNotifications()
        {
            // The invocation list is a copy, so removing handlers while looping over it is fine.
            var actionDelegates = ActiveProgramInfoReceived?.GetInvocationList();
            if (actionDelegates == null)
            {
                return;
            }

            foreach (var action in actionDelegates)
            {
                // Each entry is already of the event's delegate type, so the cast does not yield
                // null.
                UnregisterNotifications(action as Action<Dictionary<EnumEarSide, ActiveProgramInfo>>);
            }
        }
    }
}
