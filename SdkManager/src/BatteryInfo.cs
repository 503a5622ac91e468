/*
 * Holds one hearing aid's battery readings for UI binding. Subclasses fill them through protected
 * setters, but only LevelPercentage and ChargingState go through SetProperty and raise change
 * notifications. EmptyBatteryInfo always reports that no level is available.
 */
using SdkManager.Mvvm;

namespace SdkManager
{
public abstract class BatteryInfo : SdkObservableObject
{
    int _LevelPercentage;
    ChargingState _ChargingState;

    /// <summary>
    /// The as cast gives null whenever the paired device is not a BaseHearingSystem.
    /// </summary>
    protected BaseHearingSystem System => BaseSDKManager.Instance.PairedDevice as BaseHearingSystem;

    protected BatteryInfo()
    {
    }

    public virtual int LevelPercentage
    {
        get { return _LevelPercentage; }
        protected set
        {
            SetProperty(ref _LevelPercentage, value);
        }
    }

    public virtual bool IsLevelAvailable
    {
        get;
        protected set;
    }

    public virtual BatteryType Type
    {
        get;
        protected set;
    }

    public virtual ChargingState ChargingState
    {
        get { return _ChargingState; }
        protected set
        {
            SetProperty(ref _ChargingState, value);
        }
    }
}

public class EmptyBatteryInfo : BatteryInfo
{
    public override bool IsLevelAvailable => false;
}
}
