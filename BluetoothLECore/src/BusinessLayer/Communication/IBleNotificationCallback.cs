/*
 * Delivers a notification by characteristic UUID, with its payload as an untyped object.
 */
namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IBleNotificationCallback
    {
        void NotificationReceived(string uuid, object data);
    }
}
