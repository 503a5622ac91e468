/*
 * Switches Nele on and off and queries its state and Mfi streaming.
 */
namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public interface INeleManager
    {
        void ActivateNele();
        void DeactivateNele();
        bool IsMfiStreaming();
        bool IsNeleActivated();
        bool IsNeleAvailable();
    }
}
