/*
 * Subscribes to and unsubscribes from characteristic notifications by UUID, with null as the
 * default list, and passes received values to the UI through NotifyUi.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IBleNotificationManager
    {
        Task<bool> RegisterNotifications(IList<string> notificationUuids = null);
        Task<bool> UnRegisterNotifications(IList<string> notificationUuids = null);
        void NotifyUi(string characteristicUuid, object data);
    }
}
