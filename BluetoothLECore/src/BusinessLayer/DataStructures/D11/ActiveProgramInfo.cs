/*
 * Reuses the D10 V5 active program info and its block layout unchanged under the D11 namespace.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5;

namespace BluetoothLE.Core.BusinessLayer.DataStructures.D11
{
    public class ActiveProgramInfo : D10.V5.ActiveProgramInfo
    {
    }

    public class ActiveProgramInfoBlock: D10.V5.ActiveProgramInfoBlock
    {
    }
}
