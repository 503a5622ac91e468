/*
 * Contract for subscribing handlers that receive batches of Fb4HPackage as a List, with single
 * unregister and removing all handlers.
 */
using System;
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace Taltalin.Core.FitBit
{
    interface IFitBitDataReceivedCallback
    {
        void RegisterNotifications(Action<List<Fb4HPackage>> action);
        void UnregisterNotifications(Action<List<Fb4HPackage>> action);
        void UnregisterAllNotifications();
    }
}
