/*
 * ReadMTU reads two little-endian bytes, e.g. 0xF4 0x01 gives 500, and substitutes 23 when the
 * value is 0.
 */
namespace BLE.HI.DFU {
    using System.Threading.Tasks;

    public class DFUMtu : PlatformProperty
    {
        public async Task<ushort> ReadMTU()
        {
            await this.Read();
            var res = (ushort) ((Data[1] << 8) | Data[0]);
            if (res == 0)
                res = 23;
            return res;
        }
    }
}
