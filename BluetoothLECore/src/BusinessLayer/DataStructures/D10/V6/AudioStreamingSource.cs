/*
 * An empty subclass that exposes the V5 streaming-source holder under the V6 namespace.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{

    public class AudioStreamingSource : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.AudioStreamingSource
    {
    }
}
