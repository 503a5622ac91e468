/*
 * Exposes the first Data byte as a StreamingBalanceStatus; null or empty Data yields
 * StreamNotAvailable. The byte is cast without a range check, so a value with no enum member
 * prints as a bare number. ReadStreamingBalanceStatus reads first.
 */
namespace BLE.HI {
    using System.Threading.Tasks;

    public class GNStreamBalanceStatus : PlatformProperty {
        public async Task<StreamingBalanceStatus> ReadStreamingBalanceStatus() {
            await this.Read();
            return this.StreamingBalanceStatus;
        }

        public StreamingBalanceStatus StreamingBalanceStatus {
            get {
                if ((this.Data == null) || (this.Data.Length < 1)) {
                    return BLE.HI.StreamingBalanceStatus.StreamNotAvailable;
                }

                return (StreamingBalanceStatus) Data[0];
            }
        }

        public override string ToString() {
            return string.Format("{0}", this.StreamingBalanceStatus);
        }
    }
}
