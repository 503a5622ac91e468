/*
 * ToString shows the first Data byte in decimal, or None when there is no data.
 */
namespace BLE.HI {
    public class GNPushButton : PlatformProperty {
        public override string ToString() {
            if ((this.Data == null) || (this.Data.Length == 0)) {
                return "None";
            }

            return this.Data[0].ToString();
        }
    }
}
