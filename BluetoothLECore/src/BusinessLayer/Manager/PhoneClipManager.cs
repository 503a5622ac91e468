/*
 * Reports whether any bonded device is a phone clip. It scans the bonding service's list and
 * compares the integer form of each DeviceType with the PhoneClip enum value.
 */
using System;
using BluetoothLE.Core.BusinessLayer.BondedDevices;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public class PhoneClipManager : IPhoneClipManager
    {
        private readonly IBondingService _bondingService;

        public PhoneClipManager(IBondingService bondingService)
        {
            _bondingService = bondingService;
        }

        public bool IsPhoneClipAvailable()
        {
            var bondedDevices = _bondingService.GetAllBondedDevices();
            // A null list counts as no phone clip, and the loop stops at the first match.
            if (bondedDevices != null)
            {
                foreach (var bondedDevice in bondedDevices)
                {
                    if (Convert.ToInt32(bondedDevice.DeviceType) == (int)BusinessLayer.DataStructures.EnumDeviceType.EnumDeviceType.PhoneClip)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
