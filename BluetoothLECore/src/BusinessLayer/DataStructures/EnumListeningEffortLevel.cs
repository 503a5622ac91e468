/*
 * Six listening-effort levels, Level1 to Level6, with implicit values 0 to 5.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures
{
    public enum EnumListeningEffortLevel
    {
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
    }
}
