/*
 * A single query telling callers whether a phone clip is available.
 */
namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public interface IPhoneClipManager
    {
        bool IsPhoneClipAvailable();
    }
}
