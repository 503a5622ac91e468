/*
 * Contract for subscribing handlers that receive battery values as an int per EnumEarSide, with
 * single unregister and removing all handlers.
 */
using System;
using System.Collections.Generic;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Callbacks
{
     interface IBatteryStatusChangedCallback
    {
        void RegisterNotifications(Action<Dictionary<EnumEarSide, int>> action);
        void UnregisterNotifications(Action<Dictionary<EnumEarSide, int>> action);
        void UnregisterAllNotifications();
    }
}
