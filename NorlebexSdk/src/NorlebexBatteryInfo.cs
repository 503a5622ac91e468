/*
 * Holds one side's battery state, assuming NiMH until a connected reading sets the real type.
 * UpdateFromSDK asks the remote control, on the UI thread runner, for this side's connection state
 * and treats a missing remote control as disconnected. Only when connected does it fill in level,
 * charging state and battery type and log the level.
 */
using System;
using Com.Norlebex.Mobilesdk.Menaggio;

namespace Norlebex.Sdk
{
    public class NorlebexBatteryInfo : BaseNorlebexBatteryInfo
    {
        public NorlebexBatteryInfo(bool isLeft) : base(isLeft) {
            Type = SdkManager.BatteryType.NiMH;
        }

        private HDSide Side => IsLeft ? HDSide.Left : HDSide.Right;

        internal void UpdateFromSDK()
        {

            SdkManager.UiThreadRunner.Run(() =>
            {
                var state = NorlebexSystem.RemoteControl?.GetConnectionState(Side) ?? HdConnectionState.Disconnected;
                bool enabled = state == HdConnectionState.Connected;
                // When not connected, values from the last connected reading are left unchanged.
                if (enabled)
                {
                    IsLevelAvailable = true;
                    LevelPercentage = NorlebexSystem.RemoteControl.GetChargePercent(Side);
                    SetChargingState(NorlebexSystem.RemoteControl.GetIsCharging(Side));
                    SetBatteryType(NorlebexSystem.RemoteControl.IsRechargeable(Side));
                    SdkManager.LogUtils.SdkLog(this, $"[Medical - FRS052] Side: {Side} BatteryLevel: {LevelPercentage}");
                }
            });
        }
    }
}
