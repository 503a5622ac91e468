/*
 * Time range choice; Default is -1, so Today is 0 and More is 3.
 */
namespace Telriria.ViewModels
{
	public enum HearingAidTime
    {
        Default = -1,
        Today,
        ThisMonth,
        ThisYear,
        More
    }
}
