/*
 * Exposes the first data byte as a security status. Any value other than 0x00 or 0x01 counts as
 * paired, while missing data reads as 0 and is therefore unpaired. Subclasses may override
 * IsPaired.
 */
namespace BLE.HI
{
    public class GNSecurityStatus : PlatformProperty
    {
        public byte GetSecurityStatus()
        {
            if (Data != null && Data.Length != 0)
                return Data[0];
            return 0;
        }

        public virtual bool IsPaired 
        { 
            get 
            {
                byte value = this.GetSecurityStatus();
                return value != 0x00 && value != 0x01;
            } 
        }

        public override string ToString()
        {
            // The output has the form "2 - Paired".
            return GetSecurityStatus().ToString() + " - " + (IsPaired ? "Paired" : "Unpaired");
        }
    }
}
