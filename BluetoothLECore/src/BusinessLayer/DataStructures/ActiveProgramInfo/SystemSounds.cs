/*
 * Stores seven system-sound on/off flags and an integer loudness for ActiveProgramInfo, with a
 * DeepCopy that returns a separate instance.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class SystemSounds
    {
        public virtual bool HpChange { get; set; }

        public virtual bool PowerOnOff { get; set; }

        public virtual bool VcScChange { get; set; }

        public virtual bool VcScUpDownLimit { get; set; }

        public virtual bool VcScDefault { get; set; }

        public virtual bool IzoomUpDownLimit { get; set; }

        public virtual bool LowBattery { get; set; }

        /// <summary>
        /// Loudness is the only property here that is not a bool, and ToString prints it last on
        /// the system-sounds line.
        /// </summary>
        public virtual int Loudness { get; set; }

        /// <summary>
        /// All eight properties are assigned, so the copy matches the source field for field. Any
        /// property added later must also be listed here, or the copy will receive its default
        /// value.
        /// </summary>
        internal SystemSounds DeepCopy()
        {
            return new SystemSounds
                       {
                           HpChange = this.HpChange,
                           PowerOnOff = this.PowerOnOff,
                           VcScChange = this.VcScChange,
                           VcScUpDownLimit = this.VcScUpDownLimit,
                           VcScDefault = this.VcScDefault,
                           IzoomUpDownLimit = this.IzoomUpDownLimit,
                           LowBattery = this.LowBattery,
                           Loudness = this.Loudness
                       };
        }
    }
}
