/*
 * Device property whose string form is the fixed label "The RFT Certificate".
 */
namespace BLE.HI
{
    public class GNRFTCertificate : PlatformProperty
    {
        public override string ToString()
        {
            return "The RFT Certificate";
        }
    }
}
