/*
 * Declares the sound contract for hearing devices. Setters push a volume, tinnitus masker, sound
 * control, spatial configuration or streaming volume to one hearing aid or a whole hearing system.
 * Getters read each setting back wrapped in Maybe. Paired register and unregister calls handle
 * change notifications, and availability checks complete the contract. Volume and tinnitus masker
 * can be addressed per aid or per system; the other settings only per system.
 */
using Taltalin.Core.Devices;
using Taltalin.Core.SpatialConfigurator;
using System;

namespace Taltalin.Core.Sound
{
	public interface ITelririaSoundManager
	{
		/// <summary>
		/// Adaptive streaming volume is switched on or off rather than set to a value. Its state is
		/// read through IsAdaptiveStreamingVolumeActive and observed through
		/// RegisterAdaptiveStreamingVolumeStatusChanged.
		/// </summary>
		void ActivateAdaptiveStreamingVolumeOnHearingSystem(HearingSystem hearingSystem);
		void DeactivateAdaptiveStreamingVolumeOnHearingSystem(HearingSystem hearingSystem);
		void SetVolumeOnHearingAid(HearingAid hearingAid, Volume volume);
		void SetVolumeOnHearingSystem(HearingSystem hearingSystem, Volume volume);
		void SetTinnitusMaskerOnHearingAid(HearingAid hearingAid, TinnitusMaskerVolume tinnitusMaskerVolume);
		void SetTinnitusMaskerOnHearingSystem(HearingSystem hearingSystem, TinnitusMaskerVolume tinnitusMaskerVolume);
		void SetSoundControlOnHearingSystem(HearingSystem hearingSystem, SoundControlValue soundControlValue);
		void SetSpatialConfigurationOfHearingSystem(HearingSystem hearingSystem, SpatialConfiguration configuration);
		void SetStreamingVolumeOfHearingSystem(HearingSystem hearingSystem, StreamingVolume streamingVolume);

		/// <summary>
		/// Results come wrapped in Maybe instead of bare, so callers unwrap them before use.
		/// </summary>
		Maybe<Volume> GetVolumeOfHearingAid(HearingAid hearingAid);
		Maybe<Volume> GetVolumeOfHearingSystem(HearingSystem hearingSystem);
		Maybe<TinnitusMaskerVolume> GetTinnitusMaskerVolumeOfHearingAid(HearingAid hearingAid);
		Maybe<TinnitusMaskerVolume> GetTinnitusMaskerVolumeOfHearingSystem(HearingSystem hearingSystem);
		Maybe<SoundControlValue> GetSoundControlValueOfHearingSystem(HearingSystem hearingSystem);
		Maybe<SpatialConfiguration> GetSpatialConfigurationOfHearingSystem(HearingSystem hearingSystem);
		Maybe<StreamingVolume> GetStreamingVolumeOfHearingSystem(HearingSystem hearingSystem);

		/// <summary>
		/// Each notification kind has a Register and Unregister pair taking the same Action type,
		/// plus an UnregisterAll call below. Streaming source status and adaptive streaming volume
		/// status can be observed, but neither has a setter here.
		/// </summary>
		void RegisterVolumeChanged(Action<VolumeChangedArgs> action);
		void UnregisterVolumeChanged(Action<VolumeChangedArgs> action);
		void RegisterTinnitusMaskerVolumeChanged(Action<TinnitusMaskerVolumeChangedArgs> action);
		void UnregisterTinnitusMaskerVolumeChanged(Action<TinnitusMaskerVolumeChangedArgs> action);
		void RegisterSoundControlValueChanged(Action<SoundControlValueChangedArgs> action);
		void UnregisterSoundControlValueChanged(Action<SoundControlValueChangedArgs> action);
		void RegisterSpatialConfigurationChanged(Action<SpatialConfigurationChangedArgs> action);
		void UnregisterSpatialConfigurationChanged(Action<SpatialConfigurationChangedArgs> action);
		void RegisterStreamingVolumeChanged(Action<StreamingVolumeChangedArgs> action);
		void UnregisterStreamingVolumeChanged(Action<StreamingVolumeChangedArgs> action);
		void RegisterStreamingSourceStatusChanged(Action<StreamingSourceStatusChangedArgs> action);
		void UnregisterStreamingSourceStatusChanged(Action<StreamingSourceStatusChangedArgs> action);
		void RegisterAdaptiveStreamingVolumeStatusChanged(Action<AdaptiveStreamingVolumeStatusChangedArgs> action);
		void UnregisterAdaptiveStreamingVolumeStatusChanged(Action<AdaptiveStreamingVolumeStatusChangedArgs> action);

		/// <summary>
		/// These take no handler, so they are not limited to the caller's own delegate for that
		/// notification kind.
		/// </summary>
		void UnregisterAllVolumeChanged();
		void UnregisterAllTinnitusMaskerVolumeChanged();
		void UnregisterAllSoundControlValueChanged();
		void UnregisterAllSpatialConfigurationChanged();
		void UnregisterAllStreamingVolumeChanged();
		void UnregisterAllStreamingSourceStatusChanged();
		void UnregisterAllAdaptiveStreamingVolumeStatusChanged();

		/// <summary>
		/// Tinnitus, sound control and spatial configurator availability is a plain bool, while the
		/// two streaming checks below return Maybe of a status type.
		/// </summary>
		bool IsTinnitusCurrentlyAvailable(HearingSystem hearingSystem);
		bool IsSoundControlCurrentlyAvailable(HearingSystem hearingSystem);
		bool IsSpatialConfiguratorCurrentlyAvailable(HearingSystem hearingSystem);
		Maybe<StreamingSourceStatus> IsStreamingSourceAvailable(HearingSystem hearingSystem);
		Maybe<AdaptiveStreamingVolumeStatus> IsAdaptiveStreamingVolumeActive(HearingSystem hearingSystem);
	}
}
