/*
 * A value snapshot of an update's phase, percentage done and estimated time to finish. Being a
 * struct, it is copied on every assignment, and outside code can only read it.
 */
namespace SdkManager.FirmwareUpdate
{
public struct FirmwareUpdateProgress
{
	internal FirmwareUpdateProgress(
		FirmwareUpdateManagerFirmwareUpdatePhase phase,
		double percentageCompleted,
		int estimatedTimeToComplete)
	{
		Phase = phase;
		PercentageCompleted = percentageCompleted;
		EstimatedTimeToComplete = estimatedTimeToComplete;
	}

	public FirmwareUpdateManagerFirmwareUpdatePhase Phase { get; internal set; }

	public double PercentageCompleted { get; internal set; }

	public int EstimatedTimeToComplete { get; internal set; }
}
}
