/*
 * Carries the previous and the new hearing system to handlers of a hearing-system change; both
 * values are fixed at construction.
 */
using System;
using BLE;
using Common;
using BLE.HI;

namespace Model
{
    #region EventArgs classes

    public class HearingSystemChangedEventArgs : EventArgs
    {
        public IHearingSystem OldSystem { get; private set; }
        public IHearingSystem NewSystem { get; private set; }

        public HearingSystemChangedEventArgs(IHearingSystem oldSystem, IHearingSystem newSystem)
        {
            OldSystem = oldSystem;
            NewSystem = newSystem;
        }
    }
    #endregion
}
