/*
 * Passes BLE notifications for one characteristic to registered Action<int> handlers, which can be
 * added, removed one at a time or removed all at once.
 */
using System;
using Plugin.BLE.Abstractions;
using BluetoothLE.Core.BusinessLayer.Communication;

namespace Taltalin.Core.Streaming
{
    internal class StreamingVolumeCallback : IBleNotificationCallback, IStreamingVolumeCallback
    {
        private event Action<int> StreamingSourceValueReceived;

        public void NotificationReceived(string uuid, dynamic data)
        {
            // Notifications for every other uuid are ignored.
            if(uuid != "8B820C6D-0F0C-40BB-B422-3770FA72A864")
            {
                return;
            }
            // data is dynamic, so its conversion to int happens at run time and throws a binder
            // exception when the value cannot be converted.
            StreamingSourceValueReceived?.Invoke(data);
        }

        public void RegisterStreamingVolumeReceived(Action<int> action)
        {
            // Removing before adding keeps a handler from being held twice when it is registered
            // again.
            StreamingSourceValueReceived -= action;
            StreamingSourceValueReceived += action;

        }

        public void UnregisterStreamingVolumeReceived(Action<int> action)
        {
            StreamingSourceValueReceived -= action;
        }

        public void UnregisterAllStreamingVolumeReceived()
        {
            // A snapshot of the handlers, so removing them while looping does not change what is
            // iterated; null means none are registered.
            var list = StreamingSourceValueReceived?.GetInvocationList();
            if(list == null)
            {
                return;
            }
            foreach(var callback in list)
            {
                UnregisterStreamingVolumeReceived(callback as Action<int>);
            }
        }
    }
}
