/*
 * Defines the firmware-update surface that each back end implements. The abstract members query
 * device mode and recovery state, parse a raw package, read a device history record and apply an
 * update per side. The base class keeps connection, state, progress and idle status as observable
 * properties. Setting the state or progress raises PropertyChanged and then its own event, but
 * only when the value really changed. EmptyFirmwareUpdateManager answers every call with false,
 * null, an already-completed task or NotSupportedException.
 */
using System;
using System.Threading.Tasks;
using SdkManager.Mvvm;

namespace SdkManager.FirmwareUpdate
{
public abstract class FirmwareUpdateManager : SdkObservableObject
{
	ConnectionState _ConnectionState;
	FirmwareUpdateManagerState _FirmwareUpdateManagerState;
	FirmwareUpdateProgress _FirmwareUpdateProgress;
	FirmwareUpdateManagerFirmwareUpdateIdleStatus _FirmwareUpdateIdleStatus;
	public event Action<FirmwareUpdateManagerState> FirmwareUpdateManagerStateChanged;
	public event Action<FirmwareUpdateRecoveryInfo> FirmwareUpdateRecoveryRequired;
	public event Action<FirmwareUpdateProgress> FirmwareUpdateProgressChanged;

	/// <summary>
	/// Reads the singleton's paired device on each access, so it follows whatever device is paired
	/// at that moment.
	/// </summary>
	protected IHearingSystem System => BaseSDKManager.Instance.PairedDevice;

	protected FirmwareUpdateManager()
	{
	}

	public abstract FirmwareUpdateRecoveryInfo? GetFirmwareUpdateRecoveryInfo();

	public abstract Task<FirmwareUpdateManagerHIMode> GetFirmwareUpdateHIModeAsync(
		HearingAidSide side,
		bool awaitConnectedStateInNormalMode = true);

	public ConnectionState ConnectionState
	{
		get { return _ConnectionState; }
		set
		{
			SetProperty(ref _ConnectionState, value);
		}
	}

	public FirmwareUpdateManagerState FirmwareUpdateManagerState
	{
		get { return _FirmwareUpdateManagerState; }
		set
		{
			// SetProperty returns false for an equal value, so assigning the same state twice
			// neither notifies bindings nor raises FirmwareUpdateManagerStateChanged.
			if (!SetProperty(ref _FirmwareUpdateManagerState, value))
			{
				return;
			}
			FirmwareUpdateManagerStateChanged?.Invoke(_FirmwareUpdateManagerState);
		}
	}

	public FirmwareUpdateProgress FirmwareUpdateProgress
	{
		get { return _FirmwareUpdateProgress; }
		set
		{
			// Progress is a struct, so the default comparer compares phase, percentage and
			// estimated time field by field; only a change in one of them reaches
			// FirmwareUpdateProgressChanged.
			if (!SetProperty(ref _FirmwareUpdateProgress, value))
			{
				return;
			}
			FirmwareUpdateProgressChanged?.Invoke(_FirmwareUpdateProgress);
		}
	}

	public FirmwareUpdateManagerFirmwareUpdateIdleStatus FirmwareUpdateIdleStatus
	{
		get { return _FirmwareUpdateIdleStatus; }
		set
		{
			SetProperty(ref _FirmwareUpdateIdleStatus, value);
		}
	}

	public abstract void CancelFirmwareUpdateRecovery();

	public abstract FirmwareUpdatePackageData ParsePackageData(string firmwareUpdatePackageDataRaw);

	public abstract Task<byte[]> GetDeviceHistoryRecordAsync(HearingAidSide side, byte[] challenge);

    public abstract Task<bool> ApplyFirmwareUpdate(HearingAidSide side, FirmwareUpdatePackageData packageData);

	/// <summary>
	/// C# lets only the declaring class invoke a field-like event, so subclasses raise the recovery
	/// event through this method.
	/// </summary>
	protected void SendFirmwareUpdateRecoveryRequired(FirmwareUpdateRecoveryInfo info)
	{
		FirmwareUpdateRecoveryRequired?.Invoke(info);
	}

	bool _OngoingFirmwareUpdate;

	public bool OngoingFirmwareUpdate
	{
		get { return _OngoingFirmwareUpdate; }
		set
		{
			SetProperty(ref _OngoingFirmwareUpdate, value);
		}
	}

    /// <summary>
    /// Because this member is internal and abstract, only classes in this assembly can derive from
    /// FirmwareUpdateManager.
    /// </summary>
    internal abstract Task Init();
}

public class EmptyFirmwareUpdateManager : FirmwareUpdateManager
{
    public override Task<bool> ApplyFirmwareUpdate(HearingAidSide side, FirmwareUpdatePackageData packageData)
    {
        return Task.FromResult(false);
    }

    public override void CancelFirmwareUpdateRecovery()
    {
        
    }

    public override Task<byte[]> GetDeviceHistoryRecordAsync(HearingAidSide side, byte[] challenge)
    {
        return Task.FromResult<byte[]>(null);
    }

    public override Task<FirmwareUpdateManagerHIMode> GetFirmwareUpdateHIModeAsync(HearingAidSide side, bool awaitConnectedStateInNormalMode = true)
    {
        throw new NotSupportedException();
    }

    public override FirmwareUpdateRecoveryInfo? GetFirmwareUpdateRecoveryInfo()
    {
        throw new NotSupportedException();
    }

    public override FirmwareUpdatePackageData ParsePackageData(string firmwareUpdatePackageDataRaw)
    {
        return null;
    }

    internal override Task Init()
    {
        // A finished Task<bool> is also a Task, so this completes at once without doing any work.
        return Task.FromResult(true);
    }
}
}
