/*
 * Returns true only for the rechargeable battery pack; every other battery size gives false.
 */
using CyveZo.XPlatform.BleIdentifier;

namespace Model
{
    public static class BatterySizeExtension
    {
        public static bool IsRechargeableBattery(this BatterySize batterySize)
        {
            return batterySize == BatterySize.RechargeableBatteryPack ? true : false;
        }
    }
}
