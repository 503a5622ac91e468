/*
 * Streaming source kinds, numbered 0 (Phone) to 4 (Unknown).
 */
namespace Taltalin.Core.Streaming
{
	public enum StreamingSourceValueTyp
	{
		Phone,
		Tablet = 1,
		Tv = 2,
		Gps = 3,
		Unknown = 4,
	}
}
