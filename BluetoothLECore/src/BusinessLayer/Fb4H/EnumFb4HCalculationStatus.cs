/*
 * Two-valued result of an Fb4H calculation; Success is the default value, 0.
 */
namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public enum EnumFb4HCalculationStatus
    {
        Success,
        Failure
    }
}
