/*
 * Holds seven system-sound flags and defines equality over them.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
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
        /// Returns false for null and for any object that is not a SystemSounds, because the is
        /// test fails for both. A derived instance passes the test, but only the seven flags below
        /// are compared, so two V6 objects that differ only in Loudness are equal.
        /// </summary>
        public override bool Equals(object item)
        {
            if (!(item is SystemSounds))
            {
                return false;
            }

            var sysSounds = (SystemSounds)item;

            return this.HpChange == sysSounds.HpChange
                   && this.PowerOnOff == sysSounds.PowerOnOff
                   && this.VcScChange == sysSounds.VcScChange
                   && this.VcScUpDownLimit == sysSounds.VcScUpDownLimit
                   && this.IzoomUpDownLimit == sysSounds.IzoomUpDownLimit
                   && this.LowBattery == sysSounds.LowBattery
                   && this.VcScDefault == sysSounds.VcScDefault;
        }
    }
}
