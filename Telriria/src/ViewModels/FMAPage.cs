/*
 * FMA pages: signal, Bluetooth, connection or map error, and reconnecting.
 */
namespace Telriria.ViewModels
{
    public enum FMAPage
    {
        Default,
        Signal,
        Bluetooth,
        ConnectionError,
        Reconnecting,
        MapError
    }
}
