/*
 * Says which side needs firmware recovery, gives its HIID bytes, and tells whether it is in DFU
 * mode and whether critical changes were made. Copies of this struct share the same HIID array.
 */
namespace SdkManager.FirmwareUpdate
{
public struct FirmwareUpdateRecoveryInfo
{
	internal FirmwareUpdateRecoveryInfo(HearingAidSide side, byte[] hiid, bool isInDFUMode, bool criticalChangesMade)
	{
		Side = side;
		HIID = hiid;
		IsInDFUMode = isInDFUMode;
		CriticalChangesMade = criticalChangesMade;
	}

	public HearingAidSide Side { get; internal set; }

	public byte[] HIID { get; internal set; }

	public bool IsInDFUMode { get; internal set; }

	public bool CriticalChangesMade { get; internal set; }
}
}
