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
		NarrowFocus2
	}

	/// <summary>
	/// The names the SDK layer uses for these positions, kept out of the enum's own names, which
	/// that layer counts for the zoom range.
	/// </summary>
	public static class IntelliZoomNames
	{
		extension(IntelliZoom)
		{
			public static IntelliZoom Off => IntelliZoom.DirMicStaticAdaptive;
			public static IntelliZoom MinusMinusMinusMinus => IntelliZoom.NarrowFocus1;
			public static IntelliZoom MinusMinusMinusMinusMinus => IntelliZoom.NarrowFocus2;
		}
	}
}
