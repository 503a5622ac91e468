/*
 * Enumerations for cloud log entries: availability, equalizer channel, hearing configuration, log
 * item kind, platform, privacy consent and acceptance, and side. EnableType members carry
 * EnumMember values for serialization.
 */
using System.Runtime.Serialization;

namespace Telriria.LogTracker.Entities.Cloud
{
    public enum EnableType {
		[EnumMember(Value = "undefined")]
		undefined,
		[EnumMember(Value = "available")]
		available,
		/// <summary>
		/// Serializers honoring EnumMember write notAvailable as "not available", with a space,
		/// while the other two keep their own names.
		/// </summary>
		[EnumMember(Value = "not available")]
		notAvailable
    }

	public enum EqChannel
	{
	    Treble,
	    Middle,
	    Bass
	}

	public enum HearingSystemConfigurationType {
		none,
		bino,
		mono
	}

    public enum LogItemType
	{
		none,
		connection,
		disconnection,
		pair_ha,
		unpair_ha,
		pairing_failure,
		connection_failure,
		change_volume,
		change_program,
		change_direction,
		change_noise,
		change_wind,
		usage,
		snapshot,
		change_adaptive_streaming_volume,
		change_spatial_configurator,
		change_streaming_volume,
		change_mute,
		store_event_book_appointment,
		store_event_delete_appointment,
		store_event_callmeback,
		privacy_policy,
		http_failure,
		change_balance,
		change_treble,
		change_middle,
		change_bass,
		personal_program,
		rfu_event_check,
		rfu_event_download,
		rfu_event_installation,
		rating_app_dismiss,
		rating_app_vote
    }

	public enum PlatformType
	{
		none,
		iOS,
		Android
	}

	public enum PrivacyPolicyAcceptanceType
	{
		denied,
		granted
	}

	public enum PrivacyPolicyConsentType
	{
		BeforeGDPR,
		sensitive_data,
		promotional_information,
		commercial_profiling
	}

	/// <summary>
	/// Both undefined and none exist as separate values, distinct from left, right and binaural.
	/// </summary>
	public enum SideType
	{
		undefined,
		left,
		right,
		none,
		binaural
	}

}
