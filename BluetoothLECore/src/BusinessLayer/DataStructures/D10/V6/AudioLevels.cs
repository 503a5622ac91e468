/*
 * Adds nothing to the V5 levels; it only gives the type a V6 name.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    public class AudioLevels : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.AudioLevels
    {
    }
}
