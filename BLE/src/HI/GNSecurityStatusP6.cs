/*
 * For this subclass, paired means bits 0 and 2 are both set: 0x07 counts as paired, while 0x04
 * does not.
 */
namespace BLE.HI
{
    public class GNSecurityStatusP6 : GNSecurityStatus
    {
        public override bool IsPaired
        {
            get
            {
                return (this.GetSecurityStatus() & 0x05) == 0x05;
            }
        }
    }
}
