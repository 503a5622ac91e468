/*
 * Write encodes data with HandleBasedPlatform.Encode before the base write; the platform must be a
 * HandleBasedPlatform.
 */
namespace BLE.HI.DFU
{
    using System.Threading.Tasks;

    public class DFUCertificateWrt : PlatformProperty
    {
        public override Task Write(byte[] data)
        {
            return base.Write((this.platform as HandleBasedPlatform).Encode(data));
        }
    }
}
