/*
 * Maps one SQLite table row of device identity strings, such as name, manufacturer, separate right
 * and left model numbers, revisions and serial number, keyed by an integer Id.
 */
using SQLite;
using System;

namespace BluetoothLE.Core.BusinessLayer.DataStructures
{
    [Table("DeviceInformation")]
    public class DeviceInformation
    {
        /// <summary>
        /// With AutoIncrement, SQLite assigns Id on insert, so callers need not set it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public String DeviceName { get; set; }
        public String ManufacturerName { get; set; }
        public String ModelNumberRight { get; set; }
        public String ModelNumberLeft { get; set; }
        public String HardwareRevision { get; set; }
        public String FirmwareRevision { get; set; }
        public String SoftwareRevision { get; set; }
        public String SerialNumber { get; set; }
    }
}
