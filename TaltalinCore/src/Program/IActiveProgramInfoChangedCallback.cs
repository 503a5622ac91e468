/*
 * Contract for subscribing handlers that receive active program information per ear, as a
 * dictionary from EnumEarSide to ActiveProgramInfo, with single unregister and removing all
 * handlers.
 */
using System;
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Program
{
    interface IActiveProgramInfoChangedCallback
    {
        void RegisterNotifications(Action<Dictionary<EnumEarSide, ActiveProgramInfo>> action);
        void UnregisterNotifications(Action<Dictionary<EnumEarSide, ActiveProgramInfo>> action);
        void UnregisterAllNotifications();
    }
}
