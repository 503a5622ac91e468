/*
 * Names three scanning states with explicit values; the zero default is Stopped.
 */
namespace Com.Belmerex.Sdk.Modules
{
	public enum ScanningStateEnum {
		Stopped = 0,
		Started = 1,
		Scanning = 2,
	}
}
