using System;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
    /// <summary>
    /// This class contains data related to Listener.onChargePercentChanged(HDSide, byte) delegate callbacks.
    /// </summary>
    public class ChargePercentChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Both fields are set only in the constructor, so the event data does not change after it
        /// is raised.
        /// </summary>
        private HDSide side;
        /// <summary>
        /// Signed because Java byte is signed; values above 127 would read as negative.
        /// </summary>
        private sbyte chargePercent;
        /// <summary>
        /// HDSide
        /// </summary>
        public HDSide Side
        {
            get { return side; }
        }

        /// <summary>
        /// byte
        /// </summary>
        public sbyte ChargePercent
        {
            get { return chargePercent; }
        }
        /// <summary>
        /// Constructor is used to map native method arguments to parameters of Listener.onChargePercentChanged(HDSide, byte).
        /// </summary>
        public ChargePercentChangedEventArgs(HDSide side, sbyte chargePercent)
        {
            this.side = side;
            this.chargePercent = chargePercent;
        }
    }
	
}
