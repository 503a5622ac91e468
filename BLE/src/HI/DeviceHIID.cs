/*
 * Exposes the inherited network ID string as the device's HIID.
 */
namespace BLE.HI
{
  public class DeviceHIID : NetworkIDProperty
  {
    public string GetDeviceHIID()
    { 
      return GetNetworkID();
    }
  }
}
