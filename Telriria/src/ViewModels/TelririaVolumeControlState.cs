/*
 * Volume control state: Default, Splitted or Merged.
 */
namespace Telriria.ViewModels
{
	public enum TelririaVolumeControlState
	{
        Default,
        Splitted,
        Merged
	}
}
