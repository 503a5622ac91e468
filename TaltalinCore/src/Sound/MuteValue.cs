/*
 * Mute states with None first, so the default value is None.
 */
namespace Taltalin.Core.Sound
{
	public enum MuteValue
	{
		None,
		Mute,
		Unmute
	}
}
