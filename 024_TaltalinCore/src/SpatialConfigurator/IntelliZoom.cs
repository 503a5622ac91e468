namespace Taltalin.Core.SpatialConfigurator
{
	/// <summary>
	/// None comes first, so a default IntelliZoom value means no mode is set.
	/// </summary>
	public enum IntelliZoom
	{
		None,
		OmniDirectional1,
		OmniDirectional2,
		DirMicStatic1,
		DirMicStatic2,
		DirMicStatic3,
		DirMicStaticAdaptive,
		DirMicAdaptive1,
		DirMicAdaptive2,
		DirMicAdaptive3,
		NarrowFocus1,
		NarrowFocus2,
		// The names the SDK layer uses for these positions.
		Off = DirMicStaticAdaptive,
		MinusMinusMinusMinus = NarrowFocus1,
		MinusMinusMinusMinusMinus = NarrowFocus2
	}
}
