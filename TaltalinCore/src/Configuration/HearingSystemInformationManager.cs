/*
 * Keeps the most recently read hearing system and answers queries about it and its hearing aids.
 * The actual reads go to a HearingSystemInformationReader and a battery status manager, both
 * resolved from the container. Read methods store the system and raise HearingSystemChanged only
 * on success. The per-aid queries (battery, firmware, software, spatial configuration) return an
 * invalid Maybe unless their argument matches that stored system, so a successful read must come
 * first. Battery values arriving by polling or by notification both go through the LeftBattery and
 * RightBattery setters, and FitBit packages pushed in are copied and forwarded to
 * FitBitDataReceived subscribers.
 */
using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Callbacks;
using Taltalin.Core.Devices;
using Taltalin.Core.FitBit;
using Taltalin.Core.SpatialConfigurator;
using Taltalin.Core.Utils;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Configuration
{
	public class HearingSystemInformationManager: ITelririaHearingSystemInformationManager
	{
		private HearingSystemInformationReader _hearingSystemInformationReader;
		private ReadingStatusCallback _readingStatusCallback;
		/// <summary>
		/// Set only by a successful ReadHearingSystem and cleared by ForgetLastReadHearingSystem;
		/// while null, every validation fails and all hearing-aid queries return invalid.
		/// </summary>
		private HearingSystem _lastReadHearingSystem;
		private IBatteryStatusChangedCallback _batteryStatusChangedCallback;
		private IBatteryStatusManager _batteryStatusManager;
		private IFitBitDataReceivedCallback _fitBitDataReceivedCallback;

		#region BatteryStatus

		private Maybe<BatteryStatus> _leftBattery;
		private Maybe<BatteryStatus> _rightBattery;

		private event Action<BatteryStatusChangedArgs> BatteryStatusChanged;

		private Maybe<BatteryStatus> LeftBattery
		{
			get { return _leftBattery; }
			set
			{
				// Equal values are dropped, so repeated identical readings from polling and
				// notifications raise BatteryStatusChanged once per actual change.
				if (_leftBattery.Object == value.Object)
				{
					return;
				}

				var batteryStatusChangedArgs = new BatteryStatusChangedArgs
				{
					Side = EarSide.Left,
					OldStatus = _leftBattery.Object,
					NewStatus = value.Object,
				};

				// The event fires before the field is stored, so a handler that reads LeftBattery
				// during the callback still sees the old value; the args carry both old and new.
				BatteryStatusChanged?.Invoke(batteryStatusChangedArgs);
				_leftBattery = value;
			}
		}

		private Maybe<BatteryStatus> RightBattery
		{
			get { return _rightBattery; }
			set
			{
				if (_rightBattery.Object == value.Object)
				{
					return;
				}

				var batteryStatusChangedArgs = new BatteryStatusChangedArgs
				{
					Side = EarSide.Right,
					OldStatus = _rightBattery.Object,
					NewStatus = value.Object,
				};

				// Same order as LeftBattery: notify first, then store.
				BatteryStatusChanged?.Invoke(batteryStatusChangedArgs);
				_rightBattery = value;
			}
		}

		#endregion

		#region FitBit

private event Action<FitBitData> FitBitDataReceived;
		#endregion


	#region Events

		internal event Action<HearingSystem> HearingSystemChanged;

		#endregion


		#region CTOR
		public HearingSystemInformationManager()
		{
			_hearingSystemInformationReader =
				TelririaAutofacContainer.Resolve<HearingSystemInformationReader>();

			_readingStatusCallback = TelririaAutofacContainer.Resolve<ReadingStatusCallback>();

			_batteryStatusManager = TelririaAutofacContainer.Resolve<IBatteryStatusManager>();
			_batteryStatusChangedCallback = TelririaAutofacContainer.Resolve<IBatteryStatusChangedCallback>();

            _fitBitDataReceivedCallback = TelririaAutofacContainer.Resolve<IFitBitDataReceivedCallback>();


        // Both notification sources are hooked up here, so battery and FitBit callbacks can arrive
        // any time after construction, even before any hearing system has been read; the battery
        // path does not check the last-read system.
        _batteryStatusChangedCallback.RegisterNotifications(BatteryStatusReceived);
            _fitBitDataReceivedCallback.RegisterNotifications(NewFitBitDataReceived);
		}

		/// <summary>
		/// Copies each package field by field into a FitBitPackage and raises FitBitDataReceived
		/// once for the whole batch; an empty batch still raises the event, with an empty set.
		/// </summary>
		private void NewFitBitDataReceived(List<Fb4HPackage> foundationFitBitPackages)
	    {
	        var fitBitPackages = new HashSet<FitBitPackage>();

	        foreach (var foundationFitBitPackage in foundationFitBitPackages)
	        {
	            var fitBitPackage = new FitBitPackage
	            {
	                Class1Raw = foundationFitBitPackage.Class1Raw,
	                Class2Raw = foundationFitBitPackage.Class2Raw,
	                Class3Raw = foundationFitBitPackage.Class3Raw,
	                Class4Raw = foundationFitBitPackage.Class4Raw,
	                Class5Raw = foundationFitBitPackage.Class5Raw,
	                Class6Raw = foundationFitBitPackage.Class6Raw,
	                LevelMax = foundationFitBitPackage.LevelMax,
	                LevelMean = foundationFitBitPackage.LevelMean,
	                Wind = foundationFitBitPackage.Wind,
	                OwnVoiceRaw = foundationFitBitPackage.OwnVoiceRaw,
                    OperationTimeCounter = foundationFitBitPackage.OperationTimeCounter,
	            };

	            fitBitPackages.Add(fitBitPackage);
	        }

	        var fitBitData = new FitBitData
	        {
	            FitBitPackages = fitBitPackages,
	        };

	        FitBitDataReceived?.Invoke(fitBitData);
	    }


		#endregion

		#region Private Methods

		/// <summary>
		/// True only when a read has succeeded and the argument Equals that stored system; null on
		/// either side gives false.
		/// </summary>
		internal bool ValidateHearingSystem(HearingSystem hearingSystem)
		{
			return _lastReadHearingSystem != null
			       && hearingSystem != null
			       && _lastReadHearingSystem.Equals(hearingSystem);
		}

		/// <summary>
		/// Like ValidateHearingSystem, but asks the stored system through HasHearingAid whether it
		/// contains the aid.
		/// </summary>
		internal bool ValidateHearingAid(HearingAid hearingAid)
		{
			return _lastReadHearingSystem != null
			       && hearingAid != null
			       && _lastReadHearingSystem.HasHearingAid(hearingAid);
		}

		#endregion

		#region Public Methods

		public void SetReadingTimeout(int time)
		{
			_hearingSystemInformationReader.SetReadingTimeout(time);
		}

		public async Task<ReadingResult> ReadFullHearingSystemInformation(HearingSystem hearingSystem)
		{
			return await ReadHearingSystem(hearingSystem, true);
		}

		public async Task<ReadingResult> ReadPartialHearingSystemInformation(HearingSystem hearingSystem)
		{
			return await ReadHearingSystem(hearingSystem, false);
		}

		private async Task<ReadingResult> ReadHearingSystem(HearingSystem hearingSystem, bool fullRead)
		{
			// A null system fails at once without calling the reader, and the stored system stays
			// unchanged.
			if (hearingSystem == null)
			{
				return ReadingResult.ReadingFailed;
			}

			var readingResult =
				await _hearingSystemInformationReader.ReadHearingSystemInformation(hearingSystem, fullRead);

			// Only a successful read replaces the stored system; any other result leaves the
			// previous one in place, so later queries still validate against it.
			if (readingResult == ReadingResult.ReadingSuccess)
			{
				_lastReadHearingSystem = hearingSystem;
				HearingSystemChanged?.Invoke(hearingSystem);
			}

			return readingResult;
		}

		public Maybe<HearingSystem> GetLastReadoutHearingSystem()
		{
			if (_lastReadHearingSystem == null)
			{
				return Maybe<HearingSystem>.CreateNonValid();
			}

			return new Maybe<HearingSystem>(_lastReadHearingSystem, true);
		}

		internal void ForgetLastReadHearingSystem()
		{
			_lastReadHearingSystem = null;
		}

		/// <summary>
		/// Goes straight to the reader's CRC check; it neither consults nor updates the stored
		/// system.
		/// </summary>
		public async Task<bool> CheckHearingSystemInformationChanged(HearingSystem hearingSystem)
		{
			return await _hearingSystemInformationReader.CheckCrc(hearingSystem);
		}

		public async Task DeleteStoredHearingSystem()
		{
			await _hearingSystemInformationReader.DeleteStoredHearingSystem();
		}


		public async Task<Maybe<BatteryStatus>> GetBatteryStatus(HearingAid hearingAid)
		{
			if (!ValidateHearingAid(hearingAid))
			{
				return Maybe<BatteryStatus>.CreateNonValid();
			}

			var readBatteryStatusResult = await _batteryStatusManager.ReadBatteryStatus();

			// -1 marks "no reading". Example: for a left aid whose side is missing from the
			// result, the value stays -1, LeftBattery is untouched and the caller gets an invalid
			// Maybe; a value of 2 is stored in LeftBattery (raising a change if it differs) and
			// returned cast to BatteryStatus.
			int batteryStatus = -1;
			if (hearingAid.Side == EarSide.Left)
			{
				// TryGetValue writes 0 into batteryStatus when the key is absent, so the reset to
				// -1 is needed to keep the "no reading" marker.
				if (!readBatteryStatusResult.TryGetValue(EnumEarSide.Left, out batteryStatus))
				{
					batteryStatus = -1;
				}
				if (batteryStatus != -1)
				{
					LeftBattery = new Maybe<BatteryStatus>((BatteryStatus) batteryStatus, true);
				}
			}
			else if (hearingAid.Side == EarSide.Right)
			{
				if (!readBatteryStatusResult.TryGetValue(EnumEarSide.Right, out batteryStatus))
				{
					batteryStatus = -1;
				}
				if (batteryStatus != -1)
				{
					RightBattery = new Maybe<BatteryStatus>((BatteryStatus)batteryStatus, true);
				}
			}

			// Also reached with -1 when the aid's side is neither Left nor Right, since neither
			// branch assigns batteryStatus.
			if (batteryStatus == -1)
			{
				return Maybe<BatteryStatus>.CreateNonValid();
			}

			return new Maybe<BatteryStatus>((BatteryStatus)batteryStatus, true);
		}

		private void BatteryStatusReceived(Dictionary<EnumEarSide, int> values)
		{
			int batteryStatus = -1;
			// Each side is updated on its own; the && guard skips sides that are absent or
			// reported as -1, so a notification carrying one side leaves the other side's stored
			// value as it was.
			if (values.TryGetValue(EnumEarSide.Left, out batteryStatus) && batteryStatus != -1)
			{
				LeftBattery = new Maybe<BatteryStatus>((BatteryStatus)batteryStatus, true);
			}
			if (values.TryGetValue(EnumEarSide.Right, out batteryStatus) && batteryStatus != -1)
			{
				RightBattery = new Maybe<BatteryStatus>((BatteryStatus)batteryStatus, true);
			}
		}

        public async Task<Maybe<FirmwareVersion>> GetFirmwareVersion(HearingAid hearingAid)
		{
			if (!ValidateHearingAid(hearingAid))
			{
				return Maybe<FirmwareVersion>.CreateNonValid();
			}

			// The device is looked up by the aid's Guid among paired devices and handed to the
			// reader as is.
			var device = DeviceResolver.ResolvePairedIDeviceForId(hearingAid.Guid);

            var firmwareVersion = (FirmwareVersion) await _hearingSystemInformationReader.ReadFirmwareVersion(device);

			// A null or empty version string is reported as an invalid Maybe rather than as an
			// empty version.
			if (!string.IsNullOrEmpty(firmwareVersion))
			{
				return new Maybe<FirmwareVersion>(firmwareVersion, true);
			}

			return Maybe<FirmwareVersion>.CreateNonValid();
		}

		public async Task<Maybe<FirmwareVersion>> GetSoftwareVersion(HearingAid hearingAid)
		{
			if (!ValidateHearingAid(hearingAid))
			{
				return Maybe<FirmwareVersion>.CreateNonValid();
			}

			var device = DeviceResolver.ResolvePairedIDeviceForId(hearingAid.Guid);

			// Same pattern as GetFirmwareVersion, but reads the software revision.
			var softwareRevision = (FirmwareVersion) await _hearingSystemInformationReader.ReadSoftwareRevision(device);

			if (!string.IsNullOrEmpty(softwareRevision))
			{
				return new Maybe<FirmwareVersion>(softwareRevision, true);
			}

			return Maybe<FirmwareVersion>.CreateNonValid();
		}

	    public Maybe<SpatialConfigurationAvailability> GetSpatialConfigurationAvailability(HearingSystem hearingSystem)
	    {
            if (!ValidateHearingSystem(hearingSystem))
            {
                return Maybe<SpatialConfigurationAvailability>.CreateNonValid();
            }

	        // The configuration file is resolved on each call, so the result reflects the file as
	        // it is now, not anything read from the hearing system.
	        var configFileManager = TelririaAutofacContainer.Resolve<IConfigFileManager>();
	        var confiFile = configFileManager.GetConfigFile();


	        // Mapping of the two flags: both true gives Premium, IntelliLook only gives High,
	        // neither gives NotAvailable, SideLook only gives None. The four branches cover every
	        // combination, so this initial value never decides the result on its own.
	        var availabilityValue = SpatialConfigurationAvailabilityValue.None;

	        if (confiFile.IntelliLookAvailable && confiFile.SideLookAvailable)
	        {
	            availabilityValue = SpatialConfigurationAvailabilityValue.Premium;
	        }
	        else if (confiFile.IntelliLookAvailable && !confiFile.SideLookAvailable)
	        {
	            availabilityValue = SpatialConfigurationAvailabilityValue.High;
	        }
	        else if (!confiFile.IntelliLookAvailable && !confiFile.SideLookAvailable)
	        {
                availabilityValue = SpatialConfigurationAvailabilityValue.NotAvailable;
            }
            else if (!confiFile.IntelliLookAvailable && confiFile.SideLookAvailable)
	        {
	            availabilityValue = SpatialConfigurationAvailabilityValue.None;
	        }

	        return new Maybe<SpatialConfigurationAvailability>((SpatialConfigurationAvailability) availabilityValue,
	            true);
	    }

	    #region CallbackRegistrations

		/// <summary>
		/// Removing before adding keeps at most one subscription per delegate, so registering the
		/// same handler twice still calls it once per event; removing an unregistered handler does
		/// nothing.
		/// </summary>
		public void RegisterForBatteryStatusChanged(Action<BatteryStatusChangedArgs> action)
		{
			BatteryStatusChanged -= action;
			BatteryStatusChanged += action;
		}

		public void UnregisterForBatteryStatusChanged(Action<BatteryStatusChangedArgs> action)
		{
			BatteryStatusChanged -= action;
		}

		public void UnregisterAllForBatteryStatusChanged()
		{
			// The invocation list is taken as a snapshot before any removal, so the loop is not
			// disturbed as handlers are removed from the event.
			var invocationList = BatteryStatusChanged?.GetInvocationList();
			if (invocationList == null)
			{
				return;
			}

			foreach (var @delegate in invocationList)
			{
				UnregisterForBatteryStatusChanged(@delegate as Action<BatteryStatusChangedArgs>);
			}
		}

		/// <summary>
		/// Same remove-then-add pattern as RegisterForBatteryStatusChanged.
		/// </summary>
		public void RegisterForFitBitData(Action<FitBitData> action)
		{
			FitBitDataReceived -= action;
			FitBitDataReceived += action;
		}

		public void UnregisterForFitBitData(Action<FitBitData> action)
		{
			FitBitDataReceived -= action;
		}

		public void UnregisterAllForFitBitData()
		{
			var invocationList = FitBitDataReceived?.GetInvocationList();
			if (invocationList == null)
			{
				return;
			}

			foreach (var @delegate in invocationList)
			{
				UnregisterForFitBitData(@delegate as Action<FitBitData>);
			}
		}

		/// <summary>
		/// Reading status events are held by the ReadingStatusCallback resolved in the constructor,
		/// not by this class.
		/// </summary>
		public void RegisterReadingStatusChanged(Action<ReadingStatusChangedArgs> action)
		{
			_readingStatusCallback.RegisterReadingStatusChanged(action);
		}

		public void UnregisterReadingStatusChanged(Action<ReadingStatusChangedArgs> action)
		{
			_readingStatusCallback.UnregisterReadingStatusChanged(action);
		}

		public void UnregisterAllReadingStatusChanged()
		{
			_readingStatusCallback.UnregisterAllReadingStatusChanged();
		}
		#endregion
		#endregion
	}
}
