/*
 * Holds three power-related integers for ActiveProgramInfo and copies them into a new instance on
 * DeepCopy.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class PowerManagement
    {
        public virtual int BatteryStatus { get; set; }

        public virtual int LowBatteryInterval { get; set; }

        /// <summary>
        /// Unlike the two properties above it, PowerOnDelay is not virtual, so a derived class
        /// cannot override it.
        /// </summary>
        public int PowerOnDelay { get; set; }

        internal PowerManagement DeepCopy()
        {
            return new PowerManagement
                       {
                           BatteryStatus = this.BatteryStatus,
                           LowBatteryInterval = this.LowBatteryInterval,
                           PowerOnDelay = this.PowerOnDelay
                       };
        }
    }
}
