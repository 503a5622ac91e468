/*
 * Battery info base for one ear, with the side fixed at construction, that maps SDK flags onto
 * shared enums: charging maps to Charging or Idle, and rechargeable maps to Recharable or Zinc.
 * NorlebexSystem is null when the attached System is not an AbstractNorlebexHearingSystem.
 */
using System;
using SdkManager;


namespace Norlebex.Sdk
{
    public class BaseNorlebexBatteryInfo : BatteryInfo
    {
        protected readonly bool IsLeft;

        protected AbstractNorlebexHearingSystem NorlebexSystem => System as AbstractNorlebexHearingSystem;

        public BaseNorlebexBatteryInfo(bool isLeft)
        {
            IsLeft = isLeft;
        }

        protected void SetChargingState(bool isCharging)
        {
            if (isCharging)
                ChargingState = ChargingState.Charging;
            else
                ChargingState = ChargingState.Idle;
        }

        protected void SetBatteryType(bool isRechargeable)
        {
            if (isRechargeable)
                Type = BatteryType.Recharable;
            else
                Type = BatteryType.Zinc;
        }

    }
}
