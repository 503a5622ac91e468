/*
 * Signals Fb4H data updates, either with a flag for listening-effort UI updates or with packages
 * for one side.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public interface IFb4HNewDataCallback
    {
        void Fb4HDataUpdated(bool notifyUiAboutListeningEffort);
        void Fb4HDataUpdated(List<Fb4HPackage> fitbitPackage, EnumEarSide earSide);
    }
}
