/*
 * Write encodes data with HandleBasedPlatform.Encode before the base write; InternalWrite passes
 * the bytes through unchanged, so encoding happens once.
 */
namespace BLE.HI.DFU
{
    using System.Threading.Tasks;

    public class DFUFlashWrt : PlatformProperty
    {
        public override Task Write(byte[] data)
        {
            return base.Write((this.platform as HandleBasedPlatform).Encode(data));
        }

        public override Task InternalWrite(byte[] data)
        {
            return base.InternalWrite(data);
        }
    }
}
