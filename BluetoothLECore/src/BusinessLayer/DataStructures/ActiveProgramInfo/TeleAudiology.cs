/*
 * Groups four integer gains, one per band, for ActiveProgramInfo.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class TeleAudiology
    {
        public virtual int GainBand1 { get; set; }

        public virtual int GainBand2 { get; set; }

        public virtual int GainBand3 { get; set; }

        public virtual int GainBand4 { get; set; }

        /// <summary>
        /// Copies all four bands into a new object; ToString prints them in order, from GainBand1
        /// to GainBand4.
        /// </summary>
        internal TeleAudiology DeepCopy()
        {
            return new TeleAudiology
                       {
                           GainBand1 = this.GainBand1,
                           GainBand2 = this.GainBand2,
                           GainBand3 = this.GainBand3,
                           GainBand4 = this.GainBand4
                       };
        }
    }
}
