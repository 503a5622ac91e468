using System.Collections.Generic;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CommonDataFormatAPI
{
    /// <summary>
    /// A content package (ADL, DHR, usage) sent to the cloud: its entries as one JSON document.
    /// </summary>
    public class RemoteContentPackage
    {
        public List<RemoteContentPackageData> PackageContents { get; set; } = new List<RemoteContentPackageData>();

        public void AddRemoteContentData(RemoteContentPackageData data)
        {
            PackageContents.Add(data);
        }

        public string SerializeData()
        {
            return this.ToJson();
        }
    }

    /// <summary>
    /// A firmware package as the cloud delivers it: the new and old firmware entries.
    /// </summary>
    public class RemoteFirmwareUpdatePackage
    {
        public List<RemoteFirmwareUpdatePackageData> PackageContents { get; set; } = new List<RemoteFirmwareUpdatePackageData>();

        public void DeSerializeData(string packageData)
        {
            PackageContents = Serializer.Deserialize<RemoteFirmwareUpdatePackage>(packageData)?.PackageContents ?? new List<RemoteFirmwareUpdatePackageData>();
        }
    }
}
