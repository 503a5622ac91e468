/*
 * Adds a settable InProcess flag to the OutstandingWait base type.
 */
using System;

namespace BLE.HI {
    class TrustedBondOutstandingWait : OutstandingWait {
        public Boolean InProcess {
            get;
            set;
        }
    }
}
