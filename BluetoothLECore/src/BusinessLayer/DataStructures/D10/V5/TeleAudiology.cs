/*
 * Four integer band gains; the V6 type derives from it and adds an ArcAddress property.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    public class TeleAudiology
    {
        public virtual int GainBand1 { get; set; }

        public virtual int GainBand2 { get; set; }

        public virtual int GainBand3 { get; set; }

        public virtual int GainBand4 { get; set; }
    }
}
