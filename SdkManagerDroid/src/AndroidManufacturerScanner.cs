/*
 * Android manufacturer scanner that hands its BLE adapter to the base class and declares MFi
 * pairing not required.
 */
using Robotics.Mobile.Core.Bluetooth.LE;
using Android.Bluetooth;

namespace SdkManager
{
    public class AndroidManufacturerScanner : ManufacturerScanner
    {
        internal AndroidManufacturerScanner(IAdapter bleAdapter) : base(bleAdapter)
        {
        }

        public override MfiPairingConfiguration MfiConfiguration { get { return MfiPairingConfiguration.NotRequired; } }
    }
}
