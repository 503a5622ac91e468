/*
 * Names four hearing aid sides with explicit values; the zero default is Unknown.
 */
namespace Com.Belmerex.Sdk.Modules
{
	public enum HearingAidSideEnum {
		Unknown = 0,
		Left = 1,
		Right = 2,
		Both = 3,
	}
}
