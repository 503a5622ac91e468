namespace WelriLin
{
    public class RFUStatusDetailed
    {
        /// <summary>
        /// The nested enums fix which ear, which result kind and whether firmware was found.
        /// </summary>
        public enum Availability { available, notAvailable };

        public enum HASide { Left, Right };
        public enum LogType { CheckResult, DownloadResult };

        public HASide Side { get; set; }
        public Availability FirmwareAvailability { get; set; }
        public LogType Type { get; set; }
    }
}
