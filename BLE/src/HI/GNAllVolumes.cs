/*
 * Formats volume data as text. Data is read in 9-byte blocks, one per program label in
 * LABELS_FOR_PROGRAMS; each block holds three Mic, Stream, Unmute triples at offsets 0, 3 and 6,
 * one for each of the three streaming sections printed.
 */
namespace BLE.HI {
    using System.Text;

    public class GNAllVolumes : PlatformProperty {
        private readonly string[] LABELS_FOR_PROGRAMS = {
            "P1", 
            "P2", 
            "P3", 
            "P4", 
            "--", 
            "AP", "SA", "SB", "SC"
        };

        public override string ToString() {
            if ((this.Data == null) || (this.Data.Length == 0)) {
                return "NoData";
            }

            var length = this.Data.Length;
            var builder = new StringBuilder();
            builder.AppendLine("No Streaming:");
            builder.AppendLine("    Mic | Stream | Unmute");

            // All three loops take the label as ii / 9, e.g. ii = 21 in the second loop gives 2,
            // label P3; Data should hold whole blocks, at most nine, since each row reads up to ii
            // + 2.
            for (var ii = 0; ii < length; ii += 9) {
                builder.AppendLine(string.Format("{0, 3} {1,3} |    {2, 3} |    {3, 3}", LABELS_FOR_PROGRAMS[ii / 9] + ":", this.Data[ii], this.Data[ii + 1], this.Data[ii + 2]));
            }

            builder.AppendLine("\nBTB Streaming:");
            builder.AppendLine("    Mic | Stream | Unmute");

            for (var ii = 3; ii < length; ii += 9) {
                builder.AppendLine(string.Format("{0, 3} {1,3} |    {2, 3} |    {3, 3}", LABELS_FOR_PROGRAMS[ii / 9] + ":", this.Data[ii], this.Data[ii + 1], this.Data[ii + 2]));
            }

            builder.AppendLine("\niPhone Streaming:");
            builder.AppendLine("    Mic | Stream | Unmute");

            for (var ii = 6; ii < length; ii += 9) {
                builder.AppendLine(string.Format("{0, 3} {1,3} |    {2, 3} |    {3, 3}", LABELS_FOR_PROGRAMS[ii / 9] + ":", this.Data[ii], this.Data[ii + 1], this.Data[ii + 2]));
            }

            return builder.ToString();
        }
    }
}
