/*
 * Declares merging one bonded device into an existing list, returning the resulting bonded-device
 * list.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    public interface IBondedDeviceProcessor
    {
        List<BondedDevice> MergeBondedDeviceList(List<BondedDevice> bondedDevicesList, BondedDevice bondedDevice);
    }
}
