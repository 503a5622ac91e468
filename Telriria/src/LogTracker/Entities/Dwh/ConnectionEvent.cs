
/*
 * Enumerations for data-warehouse log events: control-center event kinds, channel and channel
 * state, connection events, consent, equalizer channel, fitting configuration, platform and SDK
 * selection type.
 */
namespace Telriria.LogTracker.Entities.Dwh
{
	public enum CCEventType
	{
		change_balance,
		change_treble,
		change_middle,
		change_bass,
		change_volume,
		change_program,
		change_direction,
		change_noise,
		change_wind,
		usage,
		personal_program
	}

	public enum Channel
	{
		left,
		right,
		undefined
	}

	public enum ChannelState
	{
		splitted,
		merged,
		undefined
	}

	public enum ConnectionEvent
	{
		connection,
		disconnection,
		connectionFailure,
		PairHA,
		UnPairHA,
		PairingFailure,
		SDK_Selection
	}

	public enum ConsentType
	{
		BeforeGDPR,
		sensitive_data,
		promotional_information,
		commercial_profiling
	}

	public enum EQChannel
	{
	    Treble,
	    Middle,
	    Bass
	}

	public enum FittingConfiguration
    {
        undefined,
        mono,
        bino 
    }

    /// <summary>
    /// Platform has no none member, so its zero value is iOS.
    /// </summary>
    public enum Platform
    {
        iOS,
        Android
    }

	/// <summary>
	/// undefined is the zero value of SDKSelectionType.
	/// </summary>
	public enum SDKSelectionType
	{
		undefined,
		start,
		MfiPairedNotConnected,
		MfiPairedAndConnected,
		MfiNone,
		start_ble_scanning,
		MfiNotPaired,
		NotMfi,
		timeout
	}
}
