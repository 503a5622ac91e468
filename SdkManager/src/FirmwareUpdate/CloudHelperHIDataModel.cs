/*
 * A flat, settable record of one hearing instrument's identifiers, firmware and brand data. The
 * constructor is internal, so code outside the assembly can only read or change instances it is
 * handed.
 */
using Newtonsoft.Json;

namespace SdkManager.FirmwareUpdate
{
public class CloudHelperHIDataModel
{
    internal CloudHelperHIDataModel()
    {

    }

    public string HIID { get; set; }
    public string BTAddress { get; set; }
    public EarSide EarSide { get; set; }
    public uint LastFittedID { get; set; }
    public bool IsRFUEnabled { get; set; }
    public bool IsRFTEnabled { get; set; }
    public string FirmwareVersion { get; set; }
    public string DeviceName { get; set; }
    public int BrandId { get; set; }
    public int CustomerCode { get; set; }
    public string ModelName { get; set; }
    public string SerialNumber { get; set; }
    public DeviceConfiguration PowerLevel { get; set; }
    public string FSWBrandLabel { get; set; }
    public string FSWVersion { get; set; }
}
}
