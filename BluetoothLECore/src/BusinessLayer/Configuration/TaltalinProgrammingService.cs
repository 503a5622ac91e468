/*
 * UUID strings for a programming service with transmit and receive characteristics for control and
 * data. All four differ only in their first group.
 */
using System;

namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    public static class TaltalinProgrammingService
    {
        public const String ControlTx = "C8F75466-21B2-45B8-87F8-BD49A13EFF49";
        public const String ControlRx = "C8F70447-21B2-45B8-87F8-BD49A13EFF49";
        public const String DataTx = "C8F72804-21B2-45B8-87F8-BD49A13EFF49";
        public const String DataRx = "C8F72FEF-21B2-45B8-87F8-BD49A13EFF49";
    }
}
