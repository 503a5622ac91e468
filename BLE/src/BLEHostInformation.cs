/*
 * Plain holder of five text fields about a host, which MarshallingUtility writes and reads.
 */
namespace BLE 
{
    public class BLEHostInformation
    {
        public string HostName { get; set; }
        public string Version { get; set; }
        public string OSBuild { get; set; }
        public string OSVersion { get; set; }
        public string OSSDKVersion { get; set; }
    }
}
