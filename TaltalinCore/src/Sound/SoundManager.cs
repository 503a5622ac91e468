/*
 * Keeps a cached view of the hearing aids' sound settings and turns setter calls into device
 * commands. The cached settings are per-side volume and tinnitus masker level, plus system-wide
 * sound control, spatial configuration, mute, streaming source, streaming volume and adaptive
 * streaming volume. Active-program notifications and streaming-volume readings go through
 * ActiveProgramInfoReceived and StreamingVolumeReceived, which compare each value with its Maybe
 * cache, replace the cache and then raise the matching private event. Getters only read these
 * caches, so each stays non-valid until a notification supplies it. Setters validate the hearing
 * system or aid, send a Command through the command processor and in most cases persist the
 * requested value; apart from the streaming volume setter, they leave cache updates to the next
 * notification.
 */
using System;
using System.Collections.Generic;
using Taltalin.Core.Bootstrapper;
using Foundation.Core.BusinessLayer.Commands;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using Taltalin.Core.Devices;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Taltalin.Core.Program;
using Taltalin.Core.Utils;
using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.Configuration;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Taltalin.Core.Streaming;
using Taltalin.Core.SpatialConfigurator;
using System.Threading.Tasks;
using Taltalin.Core.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.DBManager;

namespace Taltalin.Core.Sound
{
	/// <summary>
	/// Subscribers reach the private events only through the Register and Unregister methods below,
	/// and each handler is kept at most once per event.
	/// </summary>
	public class SoundManager : ITelririaSoundManager
	{
		#region private fields
		/// <summary>
		/// These collaborators are resolved once in ResolveContainerObjects; other services such as
		/// IProgramManager and HearingSystemInformationManager are resolved again on each call that
		/// needs them.
		/// </summary>
		private ICommandProcessor _commandProcessor = null;
		private ICommandPersistence _commandPersistence = null;
		private IActiveProgramInfoChangedCallback _activeProgramInfoChangedCallback = null;
		private IStreamingVolumeCallback _streamingVolumeCallback = null;
		private IObleVolumeManager _obleVolumeManager = null;
		private IActiveProgramInfoManager _activeProgramInfoManager = null;
		private FirmwareVolumeTuning _firmwareVolumeTuning = null;

		/// <summary>
		/// Each cache starts non-valid in InitializeDefaults and becomes valid the first time a
		/// notification or reading supplies that value.
		/// </summary>
		private Maybe<Volume> _leftHearingAidVolume;
		private Maybe<Volume> _rightHearingAidVolume;
		private Maybe<TinnitusMaskerVolume> _leftHearingAidTinnitus;
		private Maybe<TinnitusMaskerVolume> _rightHearingAidTinnitus;
		private Maybe<SoundControlValue> _hearingSystemSoundControl;
		private Maybe<SpatialConfiguration> _hearingSystemSpatialConfiguration;
		private Maybe<StreamingVolume> _hearingSystemStreamingVolume;
		private Maybe<MuteStatus> _hearingSystemMuteStatus;
		private Maybe<StreamingSource> _currentStreamingSource;
		private Maybe<StreamingSourceStatus> _streamingSourceStatus;
		private Maybe<AdaptiveStreamingVolumeStatus> _adaptiveStreamingVolumeStatus;
		#endregion
		#region events
		/// <summary>
		/// The events are private; RegisterXxx removes a handler before adding it, so a handler
		/// registered twice still runs once per change.
		/// </summary>
		private event Action<VolumeChangedArgs> VolumeChanged;
		private event Action<TinnitusMaskerVolumeChangedArgs> TinnitusMaskerVolumeChanged;
		private event Action<SoundControlValueChangedArgs> SoundControlValueChanged;
		private event Action<SpatialConfigurationChangedArgs> SpatialConfigurationChanged;
		private event Action<StreamingVolumeChangedArgs> StreamingVolumeChanged;
		private event Action<MuteStatusChangedArgs> MuteStatusChanged;
		private event Action<StreamingSourceStatusChangedArgs> StreamingSourceStatusChanged;
		private event Action<AdaptiveStreamingVolumeStatusChangedArgs> AdaptiveStreamingVolumeStatusChanged;
		#endregion
		#region Constructor and Initializer
		/// <summary>
		/// Initializer of this grand class that resolves requested objects from global autofac container.
		/// Container must be built at this point
		/// </summary>
		public SoundManager()
		{
			// The caches must be non-valid before the first notification is compared against them,
			// and the container objects must be resolved before _activeProgramInfoManager is used
			// two lines below.
			InitializeDefaults();
			ResolveContainerObjects();
			// Seeds the caches from the latest known program info before live notifications are
			// subscribed. No handler can be registered yet, so events raised during this call
			// reach nobody.
			var notification = _activeProgramInfoManager.GetLatestActiveProgramInfo();
			ActiveProgramInfoReceived(notification);
			// After these registrations the caches are also written from these callbacks and from
			// the background volume read started in ActiveProgramInfoReceived; the class takes no
			// lock around them.
			_activeProgramInfoChangedCallback.RegisterNotifications(ActiveProgramInfoReceived);
			_streamingVolumeCallback.RegisterStreamingVolumeReceived(StreamingVolumeReceived);
		}

		/// <summary>
		/// Resetting every cache to non-valid makes the first comparison in each receive path count
		/// as a change.
		/// </summary>
		private void InitializeDefaults()
		{
			_leftHearingAidTinnitus = Maybe<TinnitusMaskerVolume>.CreateNonValid();
			_rightHearingAidTinnitus = Maybe<TinnitusMaskerVolume>.CreateNonValid();
			_leftHearingAidVolume = Maybe<Volume>.CreateNonValid();
			_rightHearingAidVolume = Maybe<Volume>.CreateNonValid();
			_hearingSystemSoundControl = Maybe<SoundControlValue>.CreateNonValid();
			_hearingSystemSpatialConfiguration = Maybe<SpatialConfiguration>.CreateNonValid();
			_hearingSystemStreamingVolume = Maybe<StreamingVolume>.CreateNonValid();
			_hearingSystemMuteStatus = Maybe<MuteStatus>.CreateNonValid();
			_currentStreamingSource = Maybe<StreamingSource>.CreateNonValid();
			_streamingSourceStatus = Maybe<StreamingSourceStatus>.CreateNonValid();
			_adaptiveStreamingVolumeStatus = Maybe<AdaptiveStreamingVolumeStatus>.CreateNonValid();
		}

		/// <summary>
		/// Resolves the collaborators used for the whole lifetime of the instance;
		/// FirmwareVolumeTuning is resolved as a concrete class.
		/// </summary>
		private void ResolveContainerObjects()
		{
			_commandPersistence = TelririaAutofacContainer.Resolve<ICommandPersistence>();
			_commandProcessor = TelririaAutofacContainer.Resolve<ICommandProcessor>();
			_activeProgramInfoManager = TelririaAutofacContainer.Resolve<IActiveProgramInfoManager>();
			_activeProgramInfoChangedCallback = TelririaAutofacContainer.Resolve<IActiveProgramInfoChangedCallback>();
			_streamingVolumeCallback = TelririaAutofacContainer.Resolve<IStreamingVolumeCallback>();
			_obleVolumeManager = TelririaAutofacContainer.Resolve<IObleVolumeManager>();
			_firmwareVolumeTuning = TelririaAutofacContainer.Resolve<FirmwareVolumeTuning>();
		}
		#endregion
		#region callbacks
		/// <summary>
		/// Handles a streaming-volume reading from the callback, from ReadStreamingVolume or from
		/// the setter. An event is raised only when the cache is non-valid or holds a different
		/// number. For example, with 4 cached a reading of 4 does nothing, while a reading of 6
		/// stores 6 and raises OldValue 4, NewValue 6. The cache is replaced before the event, so
		/// it already holds the new value when handlers run.
		/// </summary>
		private void StreamingVolumeReceived(int value)
		{
			if(!_hearingSystemStreamingVolume || ((int)_hearingSystemStreamingVolume.Object) != value)
			{
				var args = new StreamingVolumeChangedArgs
				{
					OldValue = _hearingSystemStreamingVolume.Object,
					NewValue = (StreamingVolume)value
				};
				_hearingSystemStreamingVolume = new Maybe<StreamingVolume>((StreamingVolume)value, true);
				StreamingVolumeChanged?.Invoke(args);
			}
		}

		/// <summary>
		/// Compares one notification, keyed by ear side, with the caches. Each side present updates
		/// its own volume and tinnitus caches. The system-wide values are then taken from a single
		/// ActiveProgramInfo: the right side's when the Right key exists, otherwise the left
		/// side's. An empty dictionary leaves every cache unchanged.
		/// </summary>
		private void ActiveProgramInfoReceived(Dictionary<EnumEarSide, ActiveProgramInfo> data)
		{
			ActiveProgramInfo combinedHearingSystemInfo;
			ActiveProgramInfo leftHearingAidInfo = null;
			if (data.ContainsKey(EnumEarSide.Left))
			{
				data.TryGetValue(EnumEarSide.Left, out leftHearingAidInfo);

				if (leftHearingAidInfo != null)
				{
					var side = EarSide.Left;
					// CurrentVcPosition is compared as an int against the cached Volume. A
					// non-valid cache counts as changed, so the first notification raises
					// VolumeChanged for this side.
					if (!_leftHearingAidVolume || ((int)_leftHearingAidVolume.Object) != leftHearingAidInfo.UserControl.CurrentVcPosition)
						{
							var args = new VolumeChangedArgs
							{
								OldVolume = _leftHearingAidVolume.Object,
								NewVolume = (Volume)leftHearingAidInfo.UserControl.CurrentVcPosition,
								Side = side
							};
							_leftHearingAidVolume = new Maybe<Volume>((Volume)leftHearingAidInfo.UserControl.CurrentVcPosition, true);
							VolumeChanged?.Invoke(args);
						}
					// The tinnitus level is tracked separately from volume, so one notification
					// can raise both events for a side, volume first.
					if (!_leftHearingAidTinnitus || ((int)_leftHearingAidTinnitus.Object) != leftHearingAidInfo.UserControl.TinnitusVc)
					{
						var args = new TinnitusMaskerVolumeChangedArgs
						{
							OldVolume = _leftHearingAidTinnitus.Object,
							NewVolume = (TinnitusMaskerVolume)leftHearingAidInfo.UserControl.TinnitusVc,
							Side = side
						};
						_leftHearingAidTinnitus = new Maybe<TinnitusMaskerVolume>((TinnitusMaskerVolume)leftHearingAidInfo.UserControl.TinnitusVc, true);
						TinnitusMaskerVolumeChanged?.Invoke(args);
					}
				}
			}
			if (data.ContainsKey(EnumEarSide.Right))
			{
				// The Right entry is read into the same variable, overwriting the left info, and
				// that variable later supplies the system-wide values. If the Right key maps to
				// null, the variable becomes null here and the method returns at the check below
				// even when the left side was handled.
				data.TryGetValue(EnumEarSide.Right, out leftHearingAidInfo);
				if (leftHearingAidInfo != null)
				{
					var side = EarSide.Right;
					if (!_rightHearingAidVolume || ((int)_rightHearingAidVolume.Object) != leftHearingAidInfo.UserControl.CurrentVcPosition)
					{
						var args = new VolumeChangedArgs
						{
							OldVolume = _rightHearingAidVolume.Object,
							NewVolume = (Volume)leftHearingAidInfo.UserControl.CurrentVcPosition,
							Side = side
						};
						_rightHearingAidVolume = new Maybe<Volume>((Volume)leftHearingAidInfo.UserControl.CurrentVcPosition, true);
						VolumeChanged?.Invoke(args);
					}
					if (!_rightHearingAidTinnitus || ((int)_rightHearingAidTinnitus.Object) != leftHearingAidInfo.UserControl.TinnitusVc)
					{
						var args = new TinnitusMaskerVolumeChangedArgs
						{
							OldVolume = _rightHearingAidTinnitus.Object,
							NewVolume = (TinnitusMaskerVolume)leftHearingAidInfo.UserControl.TinnitusVc,
							Side = side
						};
						_rightHearingAidTinnitus = new Maybe<TinnitusMaskerVolume>((TinnitusMaskerVolume)leftHearingAidInfo.UserControl.TinnitusVc, true);
						TinnitusMaskerVolumeChanged?.Invoke(args);
					}
				}
			}
			// Reached with null when no side had usable info; the system-wide caches then keep
			// their values.
			if (leftHearingAidInfo == null)
			{
				return;
			}
			combinedHearingSystemInfo = leftHearingAidInfo;
			// Runs only when the source code differs from the cached one. The status is built from
			// whether the code is nonzero, so a change between two nonzero codes, such as 3 to 5,
			// keeps the same status and raises no status event. Such a change still starts a new
			// volume read.
			if (!_currentStreamingSource || ((int)_currentStreamingSource.Object) != (int)combinedHearingSystemInfo.AudioStreamingSource.AudioStreamingSourceValue)
			{
				StreamingSourceStatus newStreamingSourceStatus = (StreamingSourceStatus)((int)combinedHearingSystemInfo.AudioStreamingSource.AudioStreamingSourceValue != 0);
				if(newStreamingSourceStatus.Value == StreamingSourceAvailability.Available)
				{
					// StartNew with an async method yields a Task<Task> that is not awaited, so
					// the reading arrives later through StreamingVolumeReceived on a pool thread,
					// after this method has returned.
					Task.Factory.StartNew(ReadStreamingVolume);
				}
				if(!newStreamingSourceStatus.Equals(_streamingSourceStatus.Object))
				{
					var streamingSourceArgs = new StreamingSourceStatusChangedArgs
					{
						OldValue = _streamingSourceStatus.Object,
						NewValue = newStreamingSourceStatus
					};
					_streamingSourceStatus = new Maybe<StreamingSourceStatus>(newStreamingSourceStatus, true);
					StreamingSourceStatusChanged?.Invoke(streamingSourceArgs);
				}
				// The source cache is updated even when the status did not change, so a later
				// notification with the same code skips this block.
				_currentStreamingSource = new Maybe<StreamingSource>((StreamingSource)(int)combinedHearingSystemInfo.AudioStreamingSource.AudioStreamingSourceValue, true);
			}
			// The program is looked up on each notification because the slider value depends on
			// that program's SoundControlShape. When no program is found, the sound control cache
			// keeps its old value.
			var program = TelririaAutofacContainer.Resolve<IProgramManager>().GetProgram(combinedHearingSystemInfo.UserControl.CurrentProgram);
			if(program != null)
			{
				var newSoundBalanceSliderValue = TelririaAutofacContainer.Resolve<Foundation.Core.BusinessLayer.Commands.CommandUtils>().GetSoundBalanceSliderValue(combinedHearingSystemInfo.UserControl.SoundBalance, program.SoundControlShape);
				if (!_hearingSystemSoundControl || ((int)_hearingSystemSoundControl.Object) != newSoundBalanceSliderValue)
				{
					var args = new SoundControlValueChangedArgs
					{
						OldValue = _hearingSystemSoundControl.Object,
						NewValue = (SoundControlValue)newSoundBalanceSliderValue
					};
					_hearingSystemSoundControl = new Maybe<SoundControlValue>((SoundControlValue)newSoundBalanceSliderValue, true);
					SoundControlValueChanged?.Invoke(args);
				}
			}
			// UserControl.IntelliZoom is one lower than the IntelliZoom enum used here, hence the
			// -1 on the cached value and the +1 when building the new one: a device value of 0 is
			// stored as 1 and compared back as 0. Slnf is converted from its status code before
			// comparing, and a difference in either part replaces the whole configuration.
			if(!_hearingSystemSpatialConfiguration || (int)_hearingSystemSpatialConfiguration.Object.IntelliZoom - 1 != combinedHearingSystemInfo.UserControl.IntelliZoom || _hearingSystemSpatialConfiguration.Object.SideLookNarrowFocus != (SideLookNarrowFocus)ParseFoundationSlnfToSpecValue(combinedHearingSystemInfo.UserControl.Slnf))
			{
				var spatialConfiguration = new SpatialConfiguration
				{
					SideLookNarrowFocus = (SideLookNarrowFocus)ParseFoundationSlnfToSpecValue(combinedHearingSystemInfo.UserControl.Slnf),
					IntelliZoom = (IntelliZoom)(SpatialConfigurator.IntelliZoom)(combinedHearingSystemInfo.UserControl.IntelliZoom + 1)
				};
				var spatialConfigArgs = new SpatialConfigurationChangedArgs
				{
					OldConfig = _hearingSystemSpatialConfiguration.Object,
					NewConfig = spatialConfiguration
				};
				_hearingSystemSpatialConfiguration = new Maybe<SpatialConfiguration>(spatialConfiguration, true);
				SpatialConfigurationChanged?.Invoke(spatialConfigArgs);
			}
			// Mute and adaptive streaming volume are compared as booleans against ReceiverMuted
			// and Nele, and each raises its event only on a change.
			if (!_hearingSystemMuteStatus || (((bool)_hearingSystemMuteStatus.Object)) != combinedHearingSystemInfo.UserControl.ReceiverMuted)
			{
				var args = new MuteStatusChangedArgs
				{
					OldStatus = _hearingSystemMuteStatus.Object,
					NewStatus = (MuteStatus)combinedHearingSystemInfo.UserControl.ReceiverMuted
				};
				_hearingSystemMuteStatus = new Maybe<MuteStatus>((MuteStatus)combinedHearingSystemInfo.UserControl.ReceiverMuted, true);
				MuteStatusChanged?.Invoke(args);
			}
			if(!_adaptiveStreamingVolumeStatus || (((bool)_adaptiveStreamingVolumeStatus.Object)) != combinedHearingSystemInfo.UserControl.Nele)
			{
				var args = new AdaptiveStreamingVolumeStatusChangedArgs
				{
					OldStatus = _adaptiveStreamingVolumeStatus.Object,
					NewStatus = (AdaptiveStreamingVolumeStatus)combinedHearingSystemInfo.UserControl.Nele
				};
				_adaptiveStreamingVolumeStatus = new Maybe<AdaptiveStreamingVolumeStatus>((AdaptiveStreamingVolumeStatus)combinedHearingSystemInfo.UserControl.Nele, true);
				AdaptiveStreamingVolumeStatusChanged?.Invoke(args);
			}
		}

		/// <summary>
		/// Reads the streaming volume over OBLE and routes the result through
		/// StreamingVolumeReceived, so it is compared and announced like a callback reading.
		/// </summary>
		private async Task ReadStreamingVolume()
		{
			StreamingVolumeReceived(await _obleVolumeManager.ReadObleVolume());
		}
		#endregion
		#region helper functions
		/// <summary>
		/// Maps the status code from UserControl.Slnf to the focus enum. Only codes 11 to 15 are
		/// recognised; any other code becomes None and compares as None against the cache.
		/// </summary>
		private SpatialConfigurator.SideLookNarrowFocus ParseFoundationSlnfToSpecValue(int foundationSlnf)
		{

			switch (foundationSlnf)
			{
				case 15:
					return SpatialConfigurator.SideLookNarrowFocus.Auto;
				case 11:
					return SpatialConfigurator.SideLookNarrowFocus.Front;
				case 13:
					return SpatialConfigurator.SideLookNarrowFocus.Left;
				case 12:
					return SpatialConfigurator.SideLookNarrowFocus.Back;
				case 14:
					return SpatialConfigurator.SideLookNarrowFocus.Right;
				default:
					return SpatialConfigurator.SideLookNarrowFocus.None;
			}
		}

		/// <summary>
		/// Maps a focus value to the byte sent with the SLnf command. These codes differ from the
		/// status codes read in ParseFoundationSlnfToSpecValue (Auto is 15 there and 2 here), so
		/// the two tables cannot stand in for each other. None yields 0, but
		/// SetSpatialConfigurationOfHearingSystem never passes None.
		/// </summary>
		private byte ParseSpecSlnfToFoundationCommandValue(SpatialConfigurator.SideLookNarrowFocus slnfValue)
		{
			switch (slnfValue)
			{
				case SpatialConfigurator.SideLookNarrowFocus.Auto:
					return 2;
				case SpatialConfigurator.SideLookNarrowFocus.Front:
					return 5;
				case SpatialConfigurator.SideLookNarrowFocus.Back:
					return 6;
				case SpatialConfigurator.SideLookNarrowFocus.Left:
					return 7;
				case SpatialConfigurator.SideLookNarrowFocus.Right:
					return 8;
				default:
					return 0;
			}
		}
		#endregion




		#region methods
		public void ActivateAdaptiveStreamingVolumeOnHearingSystem(HearingSystem hearingSystem)
		{
			ChangeAdaptiveStreamingVolume(hearingSystem, 1);
		}

		public void DeactivateAdaptiveStreamingVolumeOnHearingSystem(HearingSystem hearingSystem)
		{
			ChangeAdaptiveStreamingVolume(hearingSystem, 0);
		}

		/// <summary>
		/// Sends the NoiseEliminator command with 1 to activate or 0 to deactivate, with no ear
		/// side. Nothing is persisted, and _adaptiveStreamingVolumeStatus changes only when a later
		/// notification reports Nele.
		/// </summary>
		private void ChangeAdaptiveStreamingVolume(HearingSystem hearingSystem, byte value)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return;
			}
			var command = new Command(EnumCommand.NoiseEliminator, value, EnumAppMode.E_APP_Normal);
			_commandProcessor.Process(command);
		}

		/// <summary>
		/// Validates the aid, then sends a command for that side and persists the requested volume
		/// for that side.
		/// </summary>
		public void SetVolumeOnHearingAid(HearingAid hearingAid, Volume volume)
		{
			if(!ValidateHearingAid(hearingAid))
			{
				return;
			}
			var earSide = hearingAid.Side.ConvertToFoundationEarSide();
			ICommand command = null;

			// For volume 0 on firmware that FirmwareVolumeTuning reports as lower version, a Mute
			// command with 1 replaces the Volume command, but the persisted value is still the
			// requested 0. Volume 4, for example, sends a Volume command with 4 on any firmware.
			if((int)volume == 0 && _firmwareVolumeTuning.IsLowerVersionFirmware())
			{
				command = new Command(EnumCommand.Mute, 1, earSide, EnumAppMode.E_APP_Normal);
			}
			else
			{
				command = new Command(EnumCommand.Volume, (byte)volume, earSide, EnumAppMode.E_APP_Normal);
			}
			// The volume cache is not touched here; VolumeChanged fires only once a later
			// notification carries the new position.
			_commandProcessor.Process(command);
			_commandPersistence.SaveVolumeValue((byte)volume, earSide);
		}

		/// <summary>
		/// Follows the same rule as SetVolumeOnHearingAid, but the command and the saved value
		/// carry no ear side.
		/// </summary>
		public void SetVolumeOnHearingSystem(HearingSystem hearingSystem, Volume volume)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return;
			}
			ICommand command = null;
			if((int)volume == 0 && _firmwareVolumeTuning.IsLowerVersionFirmware())
			{
				command = new Command(EnumCommand.Mute, 1, EnumAppMode.E_APP_Normal);
			}
			else
			{
				command = new Command(EnumCommand.Volume, (byte)volume, EnumAppMode.E_APP_Normal);
			}
			_commandProcessor.Process(command);
			_commandPersistence.SaveVolumeValue((byte)volume);
		}

		/// <summary>
		/// Sends and persists the tinnitus masker level for one side; a level of 0 gets no mute
		/// substitution, unlike volume.
		/// </summary>
		public void SetTinnitusMaskerOnHearingAid(HearingAid hearingAid, TinnitusMaskerVolume tinnitusMaskerVolume)
		{
			if(!ValidateHearingAid(hearingAid))
			{
				return;
			}
			var earSide = hearingAid.Side.ConvertToFoundationEarSide();
			var command = new Command(EnumCommand.TinnitusVolume, (byte)tinnitusMaskerVolume, earSide, EnumAppMode.E_APP_Normal);
			_commandProcessor.Process(command);
			_commandPersistence.SaveTinnitusVolumeValue((byte)tinnitusMaskerVolume, earSide);
		}

		/// <summary>
		/// System-wide counterpart of SetTinnitusMaskerOnHearingAid, with no ear side on the
		/// command or the saved value.
		/// </summary>
		public void SetTinnitusMaskerOnHearingSystem(HearingSystem hearingSystem, TinnitusMaskerVolume tinnitusMaskerVolume)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return;
			}
			var command = new Command(EnumCommand.TinnitusVolume, (byte)tinnitusMaskerVolume, EnumAppMode.E_APP_Normal);
			_commandProcessor.Process(command);
			_commandPersistence.SaveTinnitusVolumeValue((byte)tinnitusMaskerVolume);
		}

		/// <summary>
		/// Needs the program currently selected in the hearing system, because the slider value is
		/// converted to the device byte through that program. Without a selected program or its
		/// definition, nothing is sent or saved. The slider value is persisted, not the converted
		/// byte; the receive path converts back with GetSoundBalanceSliderValue.
		/// </summary>
		public void SetSoundControlOnHearingSystem(HearingSystem hearingSystem, SoundControlValue soundControlValue)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return;
			}
			var commandUtils = TelririaAutofacContainer.Resolve<CommandUtils>();
			var programManager = TelririaAutofacContainer.Resolve<IProgramManager>();
			// The selected program comes from the concrete ProgramManager, while the program
			// definition comes from IProgramManager; each is resolved separately on every call.
			var hsProgram = TelririaAutofacContainer.Resolve<ProgramManager>().GetSelectedProgramInHearingSystem(hearingSystem);
			if(!hsProgram)
			{
				return;
			}
			var program = programManager.GetProgram(hsProgram.Object.ProgramId);
			if(program == null)
			{
				return;
			}
			var byteValue = commandUtils.GetSoundBalanceValue((int)soundControlValue, program);
			var command = new Command(EnumCommand.SoundBalance, byteValue, EnumAppMode.E_APP_Normal);
			_commandProcessor.Process(command);
			_commandPersistence.SaveSoundControlValue((byte)soundControlValue);
		}

		/// <summary>
		/// A status whose MuteValue is 0 is rejected before any command or persistence. Any other
		/// status is sent to both sides as a byte and saved.
		/// </summary>
		public void SetMuteStateOfHearingSystem(HearingSystem hearingSystem, MuteStatus muteState)
		{
			if(!ValidateHearingSystem(hearingSystem) || (int)((MuteValue)muteState) == 0)
			{
				return;
			}
			var command = new Command(EnumCommand.Mute, (byte)muteState, EnumEarSide.E_SIDE_BOTH, EnumAppMode.E_APP_Normal);
			_commandProcessor.Process(command);
			_commandPersistence.SaveReceiverMuteValue((byte)muteState);
		}

		/// <summary>
		/// IntelliZoom can be set when availability is Premium or High, and SLNF only when it is
		/// Premium. Each part is sent only if it is not None and differs from the cached
		/// configuration, and nothing is persisted. On High with IntelliZoom 3 and a new SLNF, for
		/// example, only StreamInt with byte 2 is sent.
		/// </summary>
		public void SetSpatialConfigurationOfHearingSystem(HearingSystem hearingSystem, SpatialConfiguration configuration)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return;
			}
			var availability = GetSpatialConfiguratorAvailability(hearingSystem);
			if(!availability)
			{
				return;
			}
			var availabilityValue = (SpatialConfigurationAvailabilityValue)availability.Object;
			if(availabilityValue == SpatialConfigurationAvailabilityValue.Premium || availabilityValue == SpatialConfigurationAvailabilityValue.High)
			{
				if(configuration.IntelliZoom != (IntelliZoom)SpatialConfigurator.IntelliZoom.None && configuration.IntelliZoom != _hearingSystemSpatialConfiguration.Object.IntelliZoom)
				{
					// The enum value is lowered by one for the device, the reverse of the +1
					// applied in ActiveProgramInfoReceived.
					var command = new Command(EnumCommand.StreamInt, (byte)((int)configuration.IntelliZoom - 1), EnumEarSide.E_SIDE_BOTH, EnumAppMode.E_APP_Normal);
					_commandProcessor.Process(command);
				}
			}
			if(availabilityValue == SpatialConfigurationAvailabilityValue.Premium && configuration.SideLookNarrowFocus != (SideLookNarrowFocus)SpatialConfigurator.SideLookNarrowFocus.None)
			{
				if(configuration.SideLookNarrowFocus != _hearingSystemSpatialConfiguration.Object.SideLookNarrowFocus)
				{
					// This Command overload takes the value first, then the ear side and the
					// command type.
					var command = new Command(ParseSpecSlnfToFoundationCommandValue(configuration.SideLookNarrowFocus.Value), EnumEarSide.E_SIDE_BOTH, EnumCommand.SLnf, EnumAppMode.E_APP_Normal);
					_commandProcessor.Process(command);
				}
			}
		}

		/// <summary>
		/// Accepted only while a streaming source is available. Out-of-range values are clamped; a
		/// value above StreamingVolume.MaxValue is sent as MaxValue. Unlike the other setters, this
		/// one updates the cache at once: StreamingVolumeReceived stores the value and raises
		/// StreamingVolumeChanged if it differs, before any device reading arrives.
		/// </summary>
		public void SetStreamingVolumeOfHearingSystem(HearingSystem hearingSystem, StreamingVolume streamingVolume)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return;
			}
			var containsStreamingSource = IsStreamingSourceAvailableInHearingSystem(hearingSystem);
			if(!containsStreamingSource || containsStreamingSource.Object.Value == StreamingSourceAvailability.Unavailable)
			{
				return;
			}
			if((int)streamingVolume > StreamingVolume.MaxValue)
			{
				streamingVolume = (StreamingVolume)StreamingVolume.MaxValue;
			}
			else if((int)streamingVolume < StreamingVolume.MinValue)
			{
				streamingVolume = (StreamingVolume)StreamingVolume.MinValue;
			}
			_obleVolumeManager.SendObleVolumeCommand((int)streamingVolume);
			StreamingVolumeReceived((int)streamingVolume);
			_hearingSystemStreamingVolume = new Maybe<StreamingVolume>(streamingVolume, true);
		}

		public Maybe<StreamingSourceStatus> IsStreamingSourceAvailableInHearingSystem(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<StreamingSourceStatus>.CreateNonValid();
			}
			// Availability comes from the cached source code alone: a valid, nonzero code gives
			// true, and a non-valid cache or 0 gives false. Once the system validates, the result
			// is a valid Maybe even before any notification.
			return new Maybe<StreamingSourceStatus>((StreamingSourceStatus)((!_currentStreamingSource || (int)_currentStreamingSource.Object == 0) == false), true);
		}

		public Maybe<AdaptiveStreamingVolumeStatus> IsAdaptiveStreamingVolumeActive(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<AdaptiveStreamingVolumeStatus>.CreateNonValid();
			}
			// Returned as cached, so it stays non-valid until a notification has reported Nele.
			return _adaptiveStreamingVolumeStatus;
		}

		public Maybe<Volume> GetVolumeOfHearingAid(HearingAid hearingAid)
		{
			if(!ValidateHearingAid(hearingAid))
			{
				return Maybe<Volume>.CreateNonValid();
			}
			// Any side other than Left returns the right cache.
			if(hearingAid.Side == EarSide.Left)
			{
				return _leftHearingAidVolume;
			}
			return _rightHearingAidVolume;
		}

		public Maybe<Volume> GetVolumeOfHearingSystem(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<Volume>.CreateNonValid();
			}
			// With one aid missing, the cache for the present side is returned. With both present,
			// the higher volume wins and a tie returns the right cache; for left 5 and right 7,
			// the right cache is returned.
			if(hearingSystem.RightHearingAid == null)
			{
				return _leftHearingAidVolume;
			}
			if(hearingSystem.LeftHearingAid == null)
			{
				return _rightHearingAidVolume;
			}
			return ((int)_leftHearingAidVolume.Object) > ((int)_rightHearingAidVolume.Object) ? _leftHearingAidVolume : _rightHearingAidVolume;
		}

		public Maybe<TinnitusMaskerVolume> GetTinnitusMaskerVolumeOfHearingAid(HearingAid hearingAid)
		{
			if(!ValidateHearingAid(hearingAid))
			{
				return Maybe<TinnitusMaskerVolume>.CreateNonValid();
			}
			if(hearingAid.Side == EarSide.Left)
			{
				return _leftHearingAidTinnitus;
			}
			return _rightHearingAidTinnitus;
		}

		public Maybe<TinnitusMaskerVolume> GetTinnitusMaskerVolumeOfHearingSystem(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<TinnitusMaskerVolume>.CreateNonValid();
			}
			// Chooses a side the same way as GetVolumeOfHearingSystem, using the tinnitus caches.
			if(hearingSystem.RightHearingAid == null)
			{
				return _leftHearingAidTinnitus;
			}
			if(hearingSystem.LeftHearingAid == null)
			{
				return _rightHearingAidTinnitus;
			}
			return ((int)_leftHearingAidTinnitus.Object) > ((int)_rightHearingAidTinnitus.Object) ? _leftHearingAidTinnitus : _rightHearingAidTinnitus;
		}

		/// <summary>
		/// The system-wide getters return their caches unchanged, non-valid until the matching
		/// notification has arrived.
		/// </summary>
		public Maybe<SoundControlValue> GetSoundControlValueOfHearingSystem(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<SoundControlValue>.CreateNonValid();
			}
			return _hearingSystemSoundControl;
		}

		public Maybe<MuteStatus> GetMuteStatusOfHearingSystem(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<MuteStatus>.CreateNonValid();
			}
			return _hearingSystemMuteStatus;
		}

		public Maybe<SpatialConfiguration> GetSpatialConfigurationOfHearingSystem(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<SpatialConfiguration>.CreateNonValid();
			}
			return _hearingSystemSpatialConfiguration;
		}

		public Maybe<StreamingVolume> GetStreamingVolumeOfHearingSystem(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return Maybe<StreamingVolume>.CreateNonValid();
			}
			// Streaming volume is reported only while the cached source code is nonzero; otherwise
			// a non-valid Maybe is returned even if an older volume is cached.
			var containsStreamingSource = IsStreamingSourceAvailableInHearingSystem(hearingSystem);
			if(!containsStreamingSource || containsStreamingSource.Object.Value == StreamingSourceAvailability.Unavailable)
			{
				return Maybe<StreamingVolume>.CreateNonValid();
			}
			return _hearingSystemStreamingVolume;
		}

		/// <summary>
		/// Remove-then-add keeps a handler at most once, and removing a handler that is not
		/// subscribed does nothing.
		/// </summary>
		public void RegisterVolumeChanged(Action<VolumeChangedArgs> action)
		{
			VolumeChanged -= action;
			VolumeChanged += action;
		}

		public void UnregisterVolumeChanged(Action<VolumeChangedArgs> action)
		{
			VolumeChanged -= action;
		}

		/// <summary>
		/// Takes a snapshot of the invocation list and removes each delegate from the event; null
		/// means there were no subscribers. Every event below uses the same three-method pattern.
		/// </summary>
		public void UnregisterAllVolumeChanged()
		{
			var subscribers = VolumeChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				VolumeChanged -= (Action<VolumeChangedArgs>)item;
			}
		}

		public void RegisterTinnitusMaskerVolumeChanged(Action<TinnitusMaskerVolumeChangedArgs> action)
		{
			TinnitusMaskerVolumeChanged -= action;
			TinnitusMaskerVolumeChanged += action;
		}

		public void UnregisterTinnitusMaskerVolumeChanged(Action<TinnitusMaskerVolumeChangedArgs> action)
		{
			TinnitusMaskerVolumeChanged -= action;
		}

		public void UnregisterAllTinnitusMaskerVolumeChanged()
		{
			var subscribers = TinnitusMaskerVolumeChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				TinnitusMaskerVolumeChanged -= (Action<TinnitusMaskerVolumeChangedArgs>)item;
			}
		}

		public void RegisterSoundControlValueChanged(Action<SoundControlValueChangedArgs> action)
		{
			SoundControlValueChanged -= action;
			SoundControlValueChanged += action;
		}

		public void UnregisterSoundControlValueChanged(Action<SoundControlValueChangedArgs> action)
		{
			SoundControlValueChanged -= action;
		}

		public void UnregisterAllSoundControlValueChanged()
		{
			var subscribers = SoundControlValueChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				SoundControlValueChanged -= (Action<SoundControlValueChangedArgs>)item;
			}
		}

		public void RegisterSpatialConfigurationChanged(Action<SpatialConfigurationChangedArgs> action)
		{
			SpatialConfigurationChanged -= action;
			SpatialConfigurationChanged += action;
		}

		public void UnregisterSpatialConfigurationChanged(Action<SpatialConfigurationChangedArgs> action)
		{
			SpatialConfigurationChanged -= action;
		}

		public void UnregisterAllSpatialConfigurationChanged()
		{
			var subscribers = SpatialConfigurationChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				SpatialConfigurationChanged -= (Action<SpatialConfigurationChangedArgs>)item;
			}
		}

		public void RegisterStreamingVolumeChanged(Action<StreamingVolumeChangedArgs> action)
		{
			StreamingVolumeChanged -= action;
			StreamingVolumeChanged += action;
		}

		public void UnregisterStreamingVolumeChanged(Action<StreamingVolumeChangedArgs> action)
		{
			StreamingVolumeChanged -= action;
		}

		public void UnregisterAllStreamingVolumeChanged()
		{
			var subscribers = StreamingVolumeChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				StreamingVolumeChanged -= (Action<StreamingVolumeChangedArgs>)item;
			}
		}

		public void RegisterMuteStatusChanged(Action<MuteStatusChangedArgs> action)
		{
			MuteStatusChanged -= action;
			MuteStatusChanged += action;
		}

		public void UnregisterMuteStatusChanged(Action<MuteStatusChangedArgs> action)
		{
			MuteStatusChanged -= action;
		}

		public void UnregisterAllMuteStatusChanged()
		{
			var subscribers = MuteStatusChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				MuteStatusChanged -= (Action<MuteStatusChangedArgs>)item;
			}
		}

		public void RegisterStreamingSourceStatusChanged(Action<StreamingSourceStatusChangedArgs> action)
		{
			StreamingSourceStatusChanged -= action;
			StreamingSourceStatusChanged += action;
		}

		public void UnregisterStreamingSourceStatusChanged(Action<StreamingSourceStatusChangedArgs> action)
		{
			StreamingSourceStatusChanged -= action;
		}

		public void UnregisterAllStreamingSourceStatusChanged()
		{
			var subscribers = StreamingSourceStatusChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				StreamingSourceStatusChanged -= (Action<StreamingSourceStatusChangedArgs>)item;
			}
		}

		public void RegisterAdaptiveStreamingVolumeStatusChanged(Action<AdaptiveStreamingVolumeStatusChangedArgs> action)
		{
			AdaptiveStreamingVolumeStatusChanged -= action;
			AdaptiveStreamingVolumeStatusChanged += action;
		}

		public void UnregisterAdaptiveStreamingVolumeStatusChanged(Action<AdaptiveStreamingVolumeStatusChangedArgs> action)
		{
			AdaptiveStreamingVolumeStatusChanged -= action;
		}

		public void UnregisterAllAdaptiveStreamingVolumeStatusChanged()
		{
			var subscribers = AdaptiveStreamingVolumeStatusChanged?.GetInvocationList();
			if(subscribers == null)
			{
				return;
			}
			foreach(var item in subscribers)
			{
				AdaptiveStreamingVolumeStatusChanged -= (Action<AdaptiveStreamingVolumeStatusChangedArgs>)item;
			}
		}


		/// <summary>
		/// Returns true only when the system validates, a program is selected and its definition
		/// exists with TinitusMaskerVcAvailable set; any missing step yields false.
		/// </summary>
		public bool IsTinnitusCurrentlyAvailable(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return false;
			}
			var programManager = TelririaAutofacContainer.Resolve<IProgramManager>();
			var hsProgram = TelririaAutofacContainer.Resolve<ProgramManager>().GetSelectedProgramInHearingSystem(hearingSystem);
			if(!hsProgram)
			{
				return false;
			}
			var program = programManager.GetProgram(hsProgram.Object.ProgramId);
			if(program == null)
			{
				return false;
			}
			return program.TinitusMaskerVcAvailable;
		}

		/// <summary>
		/// Follows the same lookup chain as IsTinnitusCurrentlyAvailable, ending in the program's
		/// ScAvailable flag.
		/// </summary>
		public bool IsSoundControlCurrentlyAvailable(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return false;
			}
			var programManager = TelririaAutofacContainer.Resolve<IProgramManager>();
			var hsProgram = TelririaAutofacContainer.Resolve<ProgramManager>().GetSelectedProgramInHearingSystem(hearingSystem);
			if(!hsProgram)
			{
				return false;
			}
			var program = programManager.GetProgram(hsProgram.Object.ProgramId);
			if(program == null)
			{
				return false;
			}
			return program.ScAvailable;
		}

		/// <summary>
		/// Requires an availability other than NotAvailable or 0 and a selected program whose
		/// ProgramId is 0; any other program yields false whatever the availability.
		/// </summary>
		public bool IsSpatialConfiguratorCurrentlyAvailable(HearingSystem hearingSystem)
		{
			if(!ValidateHearingSystem(hearingSystem))
			{
				return false;
			}
			var availability = GetSpatialConfiguratorAvailability(hearingSystem);
			if(!availability)
			{
				return false;
			}
			var availabilityValue = (SpatialConfigurationAvailabilityValue)availability.Object;
			if(availabilityValue == SpatialConfigurationAvailabilityValue.NotAvailable || (int)availabilityValue == 0)
			{
				return false;
			}
			var selectedProgram = TelririaAutofacContainer.Resolve<ProgramManager>().GetSelectedProgramInHearingSystem(hearingSystem);
			if(!selectedProgram)
			{
				return false;
			}
			return selectedProgram.Object.ProgramId == 0;
		}

		/// <summary>
		/// Returns the same result as IsStreamingSourceAvailableInHearingSystem.
		/// </summary>
		public Maybe<StreamingSourceStatus> IsStreamingSourceAvailable(HearingSystem hearingSystem)
		{
			return IsStreamingSourceAvailableInHearingSystem(hearingSystem);
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Validation and availability queries resolve HearingSystemInformationManager on every
		/// call, here directly and in the methods below through ResolveInformationManager.
		/// </summary>
		private bool ValidateHearingSystem(HearingSystem hearingSystem)
		{
			return TelririaAutofacContainer.Resolve<HearingSystemInformationManager>().ValidateHearingSystem(hearingSystem);
		}

		private bool ValidateHearingAid(HearingAid hearingAid)
		{
			return ResolveInformationManager().ValidateHearingAid(hearingAid);
		}

		/// <summary>
		/// A non-valid result makes SetSpatialConfigurationOfHearingSystem return without sending
		/// anything and IsSpatialConfiguratorCurrentlyAvailable return false.
		/// </summary>
		private Maybe<SpatialConfigurationAvailability> GetSpatialConfiguratorAvailability(HearingSystem hearingSystem)
		{
			return ResolveInformationManager().GetSpatialConfigurationAvailability(hearingSystem);
		}
		
		private HearingSystemInformationManager ResolveInformationManager()
		{
			return TelririaAutofacContainer.Resolve<HearingSystemInformationManager>();
		}
		#endregion
	}
}
