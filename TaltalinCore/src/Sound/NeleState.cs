/*
 * On aliases Enabled, so both names share one value; None is the default.
 */
namespace Taltalin.Core.Sound
{
	public enum NeleState
	{
		None,
		Enabled,
		Disabled,
		On = Enabled
	}
}
