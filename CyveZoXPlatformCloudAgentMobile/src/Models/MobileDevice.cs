using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;
using System.Collections.Generic;

namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    /// <summary>
    /// Wrapper class to register device to cloud. This class is used to full-fill the Get Device Info API in cloud service.
    /// </summary>
    public class MobileDevice
    {
        /// <summary>
        /// Identifies the device in the cloud service; other records such as MyUsage refer to it by
        /// this value.
        /// </summary>
        public string DeviceID { get; set; }

        public string DeviceType { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// Push Notification Handle
        /// </summary>
        public string PNSHandle { get; set; }

        /// <summary>
        /// VOIP specific push notification handle.
        /// </summary>
        public string VOIPPNSHandle { get; set; }

        public string OSVersion { get; set; }

        public string Language { get; set; }

        /// <summary>
        /// Sent alongside DeviceType; the two are separate fields and nothing here keeps them in
        /// step.
        /// </summary>
        public Platform Platform { get; set; }

        public string Manufacturer { get; set; }

        public string PackageId { get; set; }

        /// <summary>
        /// specifies whether Notification is enabled or not
        /// </summary>
        public bool? IsVOIPNotificationEnabled { get; set; }

        /// <summary>
        /// Represent the version of App.
        /// </summary>
        public string AppVersion { get; set; }

        public static MobileDevice FromJson(string json) => Serializer.Deserialize<MobileDevice>(json);
    }

    /// <summary>
    /// The device model for the devices registered with hearing instruments through Audiology Office.
    /// </summary>
    public class MobileDeviceWithHearingInstruments: MobileDevice
    {
        /// <summary>
        /// The list of hearing instruments
        /// </summary>
        public List<HearingInstrumentDataModel> HearingInstruments;
    }
}
