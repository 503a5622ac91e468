namespace WelriLin
{
    public class RFUStatusDetailed
    {
        /// <summary>
        /// The nested enums fix which ear, which result kind and whether firmware was found.
        /// </summary>
        public enum Availability { available, notAvailable, AVAILABLE = available, UNAVAILABLE = notAvailable, Available = available };

        public enum HASide { Left, Right, LEFT = Left, RIGHT = Right };
        /// <summary>
        /// The cloud helper sets the check and download kinds under the *_CHECK names, the app reads
        /// them under the Cloud* names.
        /// </summary>
        public enum LogType { CheckResult, DownloadResult, AVAILABILITY_CHECK = CheckResult, DOWNLOAD_CHECK = DownloadResult, CloudCheck = CheckResult, CloudDownload = DownloadResult };

        public HASide Side { get; set; }
        public Availability FirmwareAvailability { get; set; }
        public LogType Type { get; set; }
    }
}
