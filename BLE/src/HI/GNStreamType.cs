/*
 * Exposes the first Data byte as a StreamType, falling back to NoMixIn when Data is null or empty;
 * ReadStreamType refreshes Data with a read before converting.
 */
namespace BLE.HI {
    using System.Threading.Tasks;

    public class GNStreamType : PlatformProperty {
        public async Task<StreamType> ReadStreamType() {
            await this.Read();
            return this.StreamType;
        }

        public StreamType StreamType {
            get {
                if ((this.Data == null) || (this.Data.Length < 1)) {
                    return BLE.HI.StreamType.NoMixIn;
                }

                return (StreamType) Data[0];
            }
        }

        public override string ToString() {
            return string.Format("{0}", this.StreamType);
        }
    }
}
