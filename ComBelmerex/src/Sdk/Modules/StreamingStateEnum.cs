/*
 * Names six streaming states with explicit values; the zero default is Idle.
 */
namespace Com.Belmerex.Sdk.Modules
{
	public enum StreamingStateEnum {
		Idle = 0,
		AppleStreaming = 1,
		Searching = 2,
		Streaming = 3,
		Stopping = 4,
		TvEdge = 5,
	}
}
