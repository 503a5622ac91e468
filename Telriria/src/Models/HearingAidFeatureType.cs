/*
 * Adjustable hearing aid features: per-side and streamer volumes, direction, noise and wind
 * reduction, balance, spatial modes and three equalizer bands.
 */
namespace Telriria.Models
{
    public enum HearingAidFeatureType
    {
        LeftVolume ,
        RightVolume,
        HearingDirection,
        NoiseReduction,
        WindReduction,
		Balance,
		SpatialConfiguratorIntelliZoom,
		SpatialConfiguratorSideLookNarrowfocus,
		EqualizerBass,
		EqualizerMiddle,
        EqualizerTreble,
        StreamerLeftVolume,
        StreamerRightVolume
	}
}
