/*
 * Keeps one hearing instrument model in step with the BLE characteristics of its hearing
 * instrument platform. AttachHearingInstrumentToHIPlatform stores the platform and runs
 * DiscoverAndReadHIPlatformCharacteristics. That sequence checks security, product, firmware and
 * hearing system configuration, reads fitting and state values into the model through the base
 * class Apply methods, and subscribes to characteristic notifications. A move to TrustedConnected
 * reruns it as a partial discovery. Changes to the model flow the other way through
 * HearingInstrumentPropertyChanged, ProgramPropertyChanged and
 * ProgramOnCurrentFeatureValuesChanged, which write characteristics unless ongoingModelUpdate is
 * set. The ongoingDiscovery and pending* flags hold back reads that notifications ask for until
 * discovery ends, and programNameSelectorLock keeps each select-then-read or select-then-write
 * pair on the program name characteristics together.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using BLE;
using BLE.HI;
using Common;
using Nito.AsyncEx;
using System.Linq;
using CyveZo.XPlatform.BleIdentifier;

namespace Model
{
	/// <summary>
	/// Holds state for one hearing instrument and platform pair; both are set in
	/// AttachHearingInstrumentToHIPlatform, and most members assume that call has already happened.
	/// </summary>
	public class HIPlatformBinding : HIPlatformBindingBase
	{
		//
		// Part 1: Members, constructors, properties, and protected/private methods
		//
		private HearingModel hearingModel;

		/// <summary>
		/// Last connection state seen by HiPlatformOnConnectionStateChanged; each new state is
		/// compared with it so work runs only on a transition, and discovery also sets it to
		/// TrustedConnected once the instrument is usable.
		/// </summary>
		private BLE.HI.HIPlatformConnectionState hiPlatformConnectionState;
		/// <summary>
		/// Set when a partial discovery with changed fitting data has already read program names,
		/// so the main discovery path skips that read; no member here resets it, so later
		/// discoveries also skip the read at that point.
		/// </summary>
		private bool programInfoDiscovered;

		// HI platform BLE properties
		private BLE.HI.GNDevInfoDeviceID deviceInfoDeviceIDProperty;
		/// <summary>
		/// Property fields from here down are filled during discovery or on first use. Apart from
		/// allStdFeaturesProperty, none is set back to null here, and each notification handler
		/// checks its field for null before using it.
		/// </summary>
		private BLE.HI.GNBatteryLevel batteryLevelProperty;
		private BLE.HI.GNHiState hiStateProperty;
		private BLE.HI.GNLastFittedID lastFittedIDProperty;
		private BLE.HI.GNAvailablePrograms availableProgramsProperty;
		private BLE.HI.GNProximityPairingOffset proximityPairingOffsetProperty;
		private BLE.HI.GNProximityPairingTable proximityPairingTableProperty;
		private BLE.HI.GNCurrentActiveProgram currentActiveProgramProperty;
		private BLE.HI.GNMicAttenuation micAttenuationProperty;
		private BLE.HI.GNStreamAttenuation streamAttenuationProperty;
		private BLE.HI.GNStreamStatus streamStatusProperty;
		private BLE.HI.GNStreamType streamTypeProperty;
		private BLE.HI.GNGainData gainDataProperty;
		private BLE.HI.GNAllGainData allGainDataProperty;
		private BLE.HI.GNCriticalAlgoStatus criticalAlgoStatusProperty;
		private BLE.HI.GNStdFeatures stdFeaturesProperty;
		private BLE.HI.GNAllStdFeatures allStdFeaturesProperty;
		private BLE.HI.GNMelody melodyProperty;
		private BLE.HI.GNLed ledProperty;
		private BLE.HI.GNAvailableProgramsVersion availableProgramsVersionProperty;
		private BLE.HI.GNReadADL readADLProperty;
		private BLE.HI.GNCloudLogin cloudLoginProperty;
		private BLE.HI.GNDHR deviceHistoryRecordProperty;
		private BLE.HI.GNRFTCertificate rftCertificateProperty;
		private BLE.HI.GNRFTWrite rftWriteProperty;
		private BLE.HI.GNRFTNotify rftNotifyProperty;
		private BLE.HI.GNProgramNameSelector programNameSelectorProperty;
		/// <summary>
		/// Held around each selector write and the name or category read or write that follows it.
		/// The selector picks which program the shared GNProgramName and GNProgramCategory
		/// characteristics address, so an interleaved selector write from ProgramNameChanged and
		/// DiscoverAndReadProgramInfo would read or rename the wrong program.
		/// </summary>
		private readonly AsyncLock programNameSelectorLock = new AsyncLock();
		private BLE.HI.GNProgramName programNameProperty;
		private BLE.HI.GNProgramCategory programCategoryProperty;

		/// <summary>
		/// Collects the values read during discovery step by step (device id, name, private label,
		/// firmware, serial, OwnId, address, HIID) and is pushed into the model with
		/// ApplyHearingInstrumentInfo.
		/// </summary>
		private HearingInstrumentInfo discoveredHIInfo = HearingInstrumentInfo.Default();

		/// <summary>
		/// Set by DetachHearingInstrumentFromHIPlatform; a discovery that aborts afterwards then
		/// does not add back the model listeners that detach removed.
		/// </summary>
		private bool hasBeenDetached;

		// State: RecentlyAppliedRssiSubscriberCount
		private uint rssiSubscriberCount;

		// State: OngoingDiscovery
		private bool ongoingDiscovery;

		// State: PendingProgramInfoDiscovery
		private bool pendingReadProgramInfo;

		// State: PendingProximityPairingInfoReading
		private bool pendingReadProximityPairingInfo;

		// State: OngoingRereadAvailableProgramsProperty
		private bool ongoingRereadOfAvailablePrograms;

		// State: OngoingProximityPairingInfoReading
		private bool ongoingProximityPairingInfoReading;

		// State: OngoingProgramNameChange
		private bool ongoingProgramNameChange;

		/// <summary>
		/// Signalled by either the certificate or the notify notification during the RFT
		/// certificate write; the flags next to it are reset before the write and set by those
		/// handlers, and the result is checked after a wait of at most 30 seconds.
		/// </summary>
		private ManualResetEvent writeRFTCertificateMRE = new ManualResetEvent (false);
		private bool writeRFTCertificateSucceeded;
		private bool writeRFTCertificateTimedOut;
		/// <summary>
		/// Signalled only by the notify characteristic after the fitting block chunks are written;
		/// writeRFTFittingBlockSucceeded stays false if no notification arrives within 30 seconds.
		/// </summary>
		private ManualResetEvent writeRFTFittingBlockMRE = new ManualResetEvent (false);
		private bool writeRFTFittingBlockSucceeded;

		private ManualResetEvent waitForHIDisconnectedMRE;
		/// <summary>
		/// Created on first use and reused afterwards; callers Reset it before each wait so a
		/// signal left over from an earlier wait does not end the new one at once.
		/// </summary>
		private ManualResetEvent WaitForHIDisconnectedMRE {
			get {
				if (this.waitForHIDisconnectedMRE == null) {
					this.waitForHIDisconnectedMRE = new ManualResetEvent (false);
				}

				return this.waitForHIDisconnectedMRE;
			}
		}

		/// <summary>
		/// Subscribed only for the wait after the final RFT write; any state other than Connected,
		/// not only a disconnect, releases the wait.
		/// </summary>
		void HearingInstrumentOnPropertyChangedWaitForHIDisconnected (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Common.PropertyUtility.GetPropertyName (() => this.hearingInstrument.State)) {
				if (this.hearingInstrument.State != HearingInstrumentState.Connected) {
					this.WaitForHIDisconnectedMRE.Set ();
				}
			}
		}

        /// <summary>
        /// Raised when a reconnect cannot complete, from trusted bond failures or an aborted
        /// partial discovery, and carries the abort reason. These failures happen in event
        /// handlers, so this event is the only way they reach the owner.
        /// </summary>
        internal event DiscoveryAbortedDuringReconnect DiscoveryAbortedDuringReconnect;

		public HIPlatformBinding ()
		{
		}

        /// <summary>
        /// Fetches the characteristic wrapper of type T from the platform and, when forceRead is
        /// set and the characteristic is readable, reads its current value first. A missing
        /// characteristic becomes PropertyNullException, which callers catch where the
        /// characteristic is optional. Passing false returns the wrapper without any BLE traffic,
        /// so later code can Read or Set it when needed.
        /// </summary>
        private async Task<T> GetProperty<T>(bool forceRead) where T : BLE.HI.IHIProperty
        {
			T property = await this.hiPlatform.Get<T>();

			if (property == null)
			{
				throw new PropertyNullException(hiPlatform.Device);
			}

		    if (property.Readable && forceRead)
		    {
		        await property.Read();

                if (property == null)
                {
                    throw new PropertyNullException(hiPlatform.Device);
                }
            }

		    return property;
		}

		/// <summary>
		/// Reads the security status up to three times until it reports paired, waiting up to 3
		/// seconds between reads. Trace: if read 1 is unpaired, retryCount drops to 2 and the code
		/// waits. Read 2 drops it to 1 and waits again. Read 3 reaches 0 and breaks, so the method
		/// throws SecurityStatus. A device disconnect during a wait throws Disconnected instead.
		/// </summary>
		private async Task DiscoverAndCheckSecurityStatus ()
		{
			int retryCount = 3;
			bool paired = false;
			bool disconnected = false;

			ManualResetEvent disconnectedMRE = new ManualResetEvent (false);
			// The handler stays attached for the whole loop and is detached in finally, so a
			// disconnect both ends the current wait early and is recorded for the check that
			// follows it.
			DeviceStateChanged onDeviceStateChanged = (IBLEDevice device) => 
			{
				if (device.State == BLEDeviceState.Disconnected) {
					disconnected = true;
					disconnectedMRE.Set ();
				}
			};
			this.hiPlatform.Device.OnDeviceStateChanged += onDeviceStateChanged;

			try {
				do
				{
					var gnsecurityStatusProperty = await this.GetProperty<GNSecurityStatus>(true);
					paired = gnsecurityStatusProperty.IsPaired;

					retryCount--;

					if (paired || retryCount == 0) {
						break;
					}

					// Security status characteristic is not set correctly yet
					// Principal uses a retry mechanism for finding out (poll every 1 sec. if device is not disconnected)
					// Silk is not affected by this bug, but will also use a retry mechanism because there's no harm in doing so and it is more robust
					disconnectedMRE.Reset ();
					// The blocking WaitOne runs on a thread pool thread so the async caller is not
					// blocked; it returns after 3000 ms, or as soon as the device reports
					// Disconnected.
					await Task.Run (() => disconnectedMRE.WaitOne (3000));

					if (disconnected) {
						throw new DiscoveryAbortedException (DiscoveryAbortReason.Disconnected);
					}
				} while (true);

				if(!paired)
				{
					throw new DiscoveryAbortedException(DiscoveryAbortReason.SecurityStatus);
				}
			}
			finally {
				this.hiPlatform.Device.OnDeviceStateChanged -= onDeviceStateChanged;
			}
		}

		/// <summary>
		/// Builds the device name and ids, then asks the hearing instrument checker whether the
		/// product is supported. When DevInfoDeviceID is present, the name comes from the numeric
		/// device id and brand. When it is missing, DeviceId stays 0 and the product ID string
		/// becomes the name, and DiscoverAndCheckFirmware compares names only when DeviceId is 0.
		/// </summary>
		private async Task DiscoverAndCheckProductInformation ()
		{
		    int deviceInfoDeviceId = 0;

            try
            {
                // Fetched without a read, and read separately below only when the characteristic
                // exists; a missing one is tolerated by swallowing PropertyNullException.
                this.deviceInfoDeviceIDProperty = await this.GetProperty<BLE.HI.GNDevInfoDeviceID>(false);
            }
            catch (PropertyNullException)
            {
            }
            
            string deviceName;

			if (this.deviceInfoDeviceIDProperty != null)
			{
				await this.deviceInfoDeviceIDProperty.Read();
				
                deviceInfoDeviceId = (int)this.deviceInfoDeviceIDProperty.GetDevInfoDeviceID();

				var gnDevInfoBrandIDProperty = await this.GetProperty<BLE.HI.GNDevInfoBrandID>(true);

				var brandId = gnDevInfoBrandIDProperty.GetBrandId();
				var receiverConfiguration = (byte) gnDevInfoBrandIDProperty.GetReceiverConfiguration();

				CyveZo.XPlatform.BleIdentifier.Brand brand = default(CyveZo.XPlatform.BleIdentifier.Brand);
				// Brand and receiver configuration values that the enums do not define fall back
				// to the enums' default values instead of failing.
				if (Enum.IsDefined(typeof(CyveZo.XPlatform.BleIdentifier.Brand), brandId)) {
					brand = (CyveZo.XPlatform.BleIdentifier.Brand)Enum.ToObject(typeof(CyveZo.XPlatform.BleIdentifier.Brand), brandId);
				}

				DeviceConfiguration deviceConfiguration = default(DeviceConfiguration);
				if (Enum.IsDefined(typeof(DeviceConfiguration), receiverConfiguration)) {
					deviceConfiguration = (DeviceConfiguration)Enum.ToObject(typeof (DeviceConfiguration), receiverConfiguration);
				}

				var bleIdentifier = new CyveZo.XPlatform.BleIdentifier.BleIdentifier(deviceInfoDeviceId, brand)
				{
					CalibrationPowerlevel = deviceConfiguration
				};
				// A second identifier, built without id or brand, is used only for the last two
				// characters of its device name.
				var deviceModelDetails = new BleIdentifier
				{
					CalibrationPowerlevel = deviceConfiguration
				};

				deviceName = bleIdentifier.ToDeviceNameWithBrandAndVersionInfo();

				string bleIdentfierDeviceName = deviceModelDetails.ToDeviceName();
				string desiredNumberOfChannels = bleIdentfierDeviceName.Substring(bleIdentfierDeviceName.Length - 2);

				// Inserts those two characters before the last four characters of the brand name.
				// Example: deviceName "ABCDWXYZ" and desiredNumberOfChannels "42" give "ABCD" +
				// "42" + "WXYZ" = "ABCD42WXYZ". The names need at least four and two characters,
				// or Substring throws.
				deviceName = deviceName.Substring(0, deviceName.Length - 4) + desiredNumberOfChannels + deviceName.Substring(deviceName.Length - 4);
			}
			else
			{
				var gnDevInfoProductIDProperty = await this.GetProperty<BLE.HI.GNDevInfoProductID>(true);
				deviceName = gnDevInfoProductIDProperty.GetDevInfoProductID();
			}

			var gnDevInfoPrivateLabelIDProperty = await this.GetProperty<BLE.HI.GNDevInfoPrivateLabelID>(true);
			ushort privateLabelId = gnDevInfoPrivateLabelIDProperty.GetDevInfoPrivateLabelID();

			discoveredHIInfo.DeviceId = (uint)deviceInfoDeviceId;
			discoveredHIInfo.DeviceName = deviceName;
			discoveredHIInfo.PrivateLabelId = privateLabelId;

            var hearingInstrumentChecker = await this.hearingModel.HearingInstrumentCheckerFactory.CreateInstance();
			// DataIn business logic does not depend on FirmwareRevision so leaving it empty for now
			hearingInstrumentChecker.HearingInstrumentInfo = discoveredHIInfo;

		    // An unsupported product aborts discovery, and the info collected so far is attached
		    // to the exception.
		    var hearingInstrumentSupported = hearingInstrumentChecker.IsHearingInstrumentSupported();

            if (!hearingInstrumentSupported)
            {
                throw new DiscoveryAbortedProductInformationException(DiscoveryAbortReason.ProductInformation, discoveredHIInfo);
            }
        }

		//
		// Part 2: Methods related to discovery of characteristics on the hearing instrument
		//
		/// <returns>True if a full discovery should replace the partial discovery instead</returns>
		private async Task<bool> DiscoverAndCheckFirmware ()
		{
			
			// Firmware, serial and model number are always read. The identity check below runs
			// only when the model already holds non-default info, that is, when an instrument seen
			// before connects again.
			var devInfoFWRevisionProperty = await this.GetProperty<BLE.HI.DevInfoFWRevision>(true);
			string firmwareRevision = devInfoFWRevisionProperty.GetFirmwareRevision();

			var devInfoSerialNumberProperty = await this.GetProperty<BLE.HI.DevInfoSerialNumber>(true);
			string serialNumber = devInfoSerialNumberProperty.GetSerialNumber();

			var devInfoModelNumberProperty = await this.GetProperty<BLE.HI.DevInfoModelNumber>(true);
            string modelNumber = devInfoModelNumberProperty.GetModelNumber();

			bool firmwareRevisionHasChanged = false;

            HearingInstrumentInfo info = this.hearingInstrument.Info;
            // A mismatch in serial, model number or device id counts as a different instrument,
            // and discovery aborts with Firmware. Because && binds tighter than ||, the name is
            // compared only when the discovered DeviceId is 0, while the private label is compared
            // in every case. A changed firmware revision alone is accepted, and it turns the
            // reconnect into a full discovery.
            if (info != HearingInstrumentInfo.Default())
			{
				// Reconnect
				if (info.SerialNumber != serialNumber ||
					info.ModelNumber != modelNumber ||
                    info.DeviceId != this.discoveredHIInfo.DeviceId ||
                    (discoveredHIInfo.DeviceId == 0 && 
                     info.DeviceName != this.discoveredHIInfo.DeviceName ||
                     info.PrivateLabelId != this.discoveredHIInfo.PrivateLabelId))
				{
					throw new DiscoveryAbortedException(DiscoveryAbortReason.Firmware);
				}

				if (info.FirmwareRevision != firmwareRevision)
				{
					firmwareRevisionHasChanged = true;
				}
			}

            // These are written only after the identity check, so a rejected reconnect leaves
            // discoveredHIInfo's firmware fields unchanged.
            this.discoveredHIInfo.FirmwareRevision = firmwareRevision;
            this.discoveredHIInfo.SerialNumber = serialNumber;
			this.discoveredHIInfo.ModelNumber = modelNumber;

			return firmwareRevisionHasChanged;
		}

		/// <summary>
		/// Checks the instrument's partner id against the configured hearing system. Without a
		/// bimodal partner, an instrument whose OtherID is set counts as binaural and is rejected
		/// for a MonauralLeft or MonauralRight configuration, while one without it is rejected for
		/// Binaural. With a bimodal partner UUID, the instrument is treated as monaural, OtherId is
		/// stored as empty, and its OtherID must be set and equal bimodallyPairedDeviceOwnId.
		/// </summary>
		private async Task DiscoverAndCheckHearingSystemConfiguration ()
		{
			var gnOtherIDProperty = await this.GetProperty<BLE.HI.GNOtherID>(true);
			string hearingSystemOtherID = this.bimodallyPairedDeviceUUID == null ? gnOtherIDProperty.GetOtherID() : "";

			bool hearingInstrumentIsBinaural = this.bimodallyPairedDeviceUUID == null && gnOtherIDProperty.IsSet;
			HearingSystemConfiguration hearingSystemConfiguration = this.hearingModel.LiveHearingSystem.GetHearingSystemConfiguration();

			if ((!hearingInstrumentIsBinaural && hearingSystemConfiguration == HearingSystemConfiguration.Binaural) ||
				(hearingInstrumentIsBinaural && (hearingSystemConfiguration == HearingSystemConfiguration.MonauralLeft || hearingSystemConfiguration == HearingSystemConfiguration.MonauralRight)))
			{
				throw new DiscoveryAbortedException(DiscoveryAbortReason.HearingSystemConfiguration);
			}

			if (!hearingInstrumentIsBinaural && this.bimodallyPairedDeviceUUID != null)
			{
				if (!gnOtherIDProperty.IsSet || gnOtherIDProperty.GetOtherID() != this.bimodallyPairedDeviceOwnId)
				{
					throw new DiscoveryAbortedException(DiscoveryAbortReason.HearingSystemConfiguration);
				}
			}

			this.discoveredHIInfo.OtherId = hearingSystemOtherID;
		}

		/// <summary>
		/// Formats bytes as colon-separated hex pairs. For example, {0x0A, 0xFF} becomes "0A-FF"
		/// from BitConverter and then "0A:FF". Null gives an empty string.
		/// </summary>
		private static string ByteArrayToString(byte[] ba)
		{
			if (ba == null)
			{
				return "";
			}

			return BitConverter.ToString(ba).Replace("-", ":");
		}

		/// <summary>
		/// On a full discovery, reads the Bluetooth address and HIID and pushes the info to the
		/// model; an instrument without DeviceBTAddress gets address 0 and a zero-filled HIID of
		/// HearingGlobals.HIIDLength bytes. A partial discovery copies both values from the model's
		/// current info instead, and the RFT package check later compares against these values.
		/// </summary>
		private async Task DiscoverAndReadFlashingDependentCharacteristics (bool performFullDiscovery)
		{
			if (performFullDiscovery)
			{
				UInt64 bluetoothAddress = 0;
				byte[] hiid = null;
				
				BLE.HI.DeviceBTAddress deviceBTAddressProperty = null;

			    try
			    {
                    deviceBTAddressProperty = await this.GetProperty<BLE.HI.DeviceBTAddress>(true);
                }
                catch (PropertyNullException)
                {
                }

				if (deviceBTAddressProperty != null)
				{
					bluetoothAddress = deviceBTAddressProperty.GetBTAddress();

					var deviceHIIDProperty = await this.GetProperty<BLE.HI.DeviceHIID>(true);

					byte[] receivedHiid = deviceHIIDProperty.Data;
					hiid = receivedHiid;
				}

				this.discoveredHIInfo.BluetoothAddress = bluetoothAddress;
				this.discoveredHIInfo.HIID = hiid != null ? hiid : new byte[HearingGlobals.HIIDLength];
				this.ApplyHearingInstrumentInfo(this.discoveredHIInfo);
			}
			else
			{
				this.discoveredHIInfo.BluetoothAddress = this.hearingInstrument.Info.BluetoothAddress;
				this.discoveredHIInfo.HIID = this.hearingInstrument.Info.HIID;
			}
		}

		/// <summary>
		/// Reads the last fitted id and, when fitting data must be refreshed, reads the
		/// fitting-dependent values. The refresh runs on a full discovery, when the id differs from
		/// the model's, or when the id is 0; the single | operators evaluate all three terms.
		/// Example: a reconnect with stored id 5 and read id 5 skips the block and marks 45
		/// progress steps as skipped.
		/// </summary>
		private async Task DiscoverAndReadFittingDependentCharacteristics (bool performFullDiscovery)
		{
			// Also known as GNLastFittedID_P3
			this.lastFittedIDProperty = await this.GetProperty<BLE.HI.GNLastFittedID>(true);
			ulong lastFittedID = this.lastFittedIDProperty.GetLastFittedID();
			bool lastFittedIDHasChanged = lastFittedID != this.hearingInstrument.LastFittedId;

			this.ApplyHearingInstrumentConnectingProgress(2);

			if (performFullDiscovery | lastFittedIDHasChanged | lastFittedID == 0)
			{
				this.ApplyHearingInstrumentLastFittedId(lastFittedID);

				var gnOwnIDProperty = await this.GetProperty<BLE.HI.GNOwnID>(true);
				this.discoveredHIInfo.OwnId = gnOwnIDProperty.GetOwnID();
				this.ApplyHearingInstrumentInfo(this.discoveredHIInfo);

				this.ApplyHearingInstrumentConnectingProgress(2);

				var gnAttenuationDefaultsProperty = await this.GetProperty<BLE.HI.GNAttenuationDefaults>(true);
				this.ApplyHearingInstrumentDefaultVolumes(gnAttenuationDefaultsProperty.GetDefaultMicrophoneAttenuation(), gnAttenuationDefaultsProperty.GetDefaultStreamerAttenuation());

				this.ResetIsAutoDAIManualProgram();

				this.ApplyHearingInstrumentConnectingProgress(2);

				// Fitting parameters and fitting state
				var gnFittedProgramsProperty = await this.GetProperty<BLE.HI.GNFittedPrograms>(true);

                this.ApplyProgramIsFitted(gnFittedProgramsProperty.GetFittedPrograms());
				this.ApplyHearingInstrumentConnectingProgress(3);

				var programEnvironmentIDProperty = await this.GetProperty<BLE.HI.GNProgramEnvironmentID>(true);
			    var programInfo = programEnvironmentIDProperty.GetProgramEnvironmentIDs();
			    // Polls once per second with a fresh read until the environment ids are not null;
			    // the loop has no retry limit.
			    while (programInfo == null)
			    {
			        await Task.Delay(1000);
			        await programEnvironmentIDProperty.Read();
			        programInfo = programEnvironmentIDProperty.GetProgramEnvironmentIDs();
			    }

                this.ApplyProgramEnvironmentIds(programInfo);
				this.ApplyHearingInstrumentConnectingProgress(2);

				var gnInputModeProperty = await this.GetProperty<BLE.HI.GNInputMode>(true);
                this.ApplyProgramInputModes(gnInputModeProperty.GetInputModes());
				this.ApplyHearingInstrumentConnectingProgress(3);

				BLE.HI.GNRemoteCtrl remoteControlProperty = null;
                try
                {
				    remoteControlProperty = await this.GetProperty<BLE.HI.GNRemoteCtrl>(true);
				}
				catch (PropertyNullException)
                {
                }
				// The presence of the GNRemoteCtrl characteristic alone marks RFT as enabled, and
				// RFU comes from its value; both are false when the characteristic is missing.
				if (remoteControlProperty != null)
				{
                    this.ApplyHearingInstrumentIsRFTEnabled(true);

					bool isRFUEnabled = remoteControlProperty.GetRFUEnabled();

					this.ApplyHearingInstrumentIsRFUEnabled(isRFUEnabled);
				}
				else
				{
                    this.ApplyHearingInstrumentIsRFTEnabled(false);
                    this.ApplyHearingInstrumentIsRFUEnabled(false);
				}

				this.ApplyHearingInstrumentConnectingProgress(2);

				// Feature set
				this.allStdFeaturesProperty = null;
			    // The field is cleared before this fetch, so afterwards it reflects only this
			    // discovery. DiscoverAndReadStateDependentCharacteristics later re-reads it if it
			    // is set, or tries to fetch it again if it is null.
			    try
			    {
			        this.allStdFeaturesProperty = await this.GetProperty<BLE.HI.GNAllStdFeatures>(true);
			    }
			    catch (PropertyNullException)
			    {
			    }

				if (this.allStdFeaturesProperty != null)
				{
					this.criticalAlgoStatusProperty = await this.GetProperty<BLE.HI.GNCriticalAlgoStatus>(true);

					var hearingInstrumentChecker = await this.hearingModel.HearingInstrumentCheckerFactory.CreateInstance();
					hearingInstrumentChecker.HearingInstrumentInfo = this.discoveredHIInfo;

					// Each program slot gets its TSG flag from the critical algo status, forced to
					// false when the checker reports the tinnitus manager as unsupported.
					for (int programArrayIndex = 0; programArrayIndex < HearingGlobals.NbOfHearingInstrumentPrograms; programArrayIndex++)
					{
                        var program = this.hearingInstrument.GetProgramForIndex((ProgramIndex) programArrayIndex) as Program;
						bool tsgIsEnabled = this.criticalAlgoStatusProperty.GetTSGEnabled((byte)programArrayIndex);
                        if (tsgIsEnabled && !hearingInstrumentChecker.IsTinnitusManagerSupported())
                        {
                            tsgIsEnabled = false;
                        }
                        this.ApplyProgramTSGEnabled(program, tsgIsEnabled);
				    }

                    // These are applied as the programs' default features; null is passed when the
                    // instrument has no all-features characteristic.
                    this.ApplyProgramDefaultStandardFeatures(this.allStdFeaturesProperty.GetAllStdFeatures());
				}
				else
				{
                    this.ApplyProgramDefaultStandardFeatures(null);
				}

				// Only a partial discovery reads program names here, so a reconnect with new
				// fitting data has them before the model becomes Connected. A full discovery reads
				// them later in DiscoverAndReadHIPlatformCharacteristics.
				if (!performFullDiscovery)
				{
					// Program info
					await this.DiscoverAndReadProgramInfo();
					this.programInfoDiscovered = true;
				}

			}
			else
			{
                // The fitting-dependent block did not run, so its share of progress is recorded as
                // skipped instead of reported step by step.
                this.skippedProgressSteps = 45;
			}
		}

		// This method also configures monitoring of value notification on properties
		private async Task DiscoverAndReadStateDependentCharacteristics ()
		{
			// Get battery level
			this.batteryLevelProperty = await this.GetProperty<GNBatteryLevel>(true);
			// Each value below is read once and applied to the model. Characteristics that have a
			// handler are also subscribed, so later notifications keep the model current, and
			// RemoveHIPlatformPropertyListerners detaches those same handlers.
			this.batteryLevelProperty.OnPropertyChanged += this.BatteryLevelOnPropertyChanged;
            this.ApplyHearingInstrumentBatteryLevel(this.batteryLevelProperty.GetBatteryLevel());

            try
            {
                // GNHiState is optional; without it, the charger and streaming-audio state in the
                // model are left as they were.
                this.hiStateProperty = await this.GetProperty<BLE.HI.GNHiState>(true);
                this.hiStateProperty.OnPropertyChanged += this.HIStateOnPropertyChanged;
                this.ApplyHearingInstrumentBatteryChargerState(hiStateProperty.InCharger);
                this.ApplyHearingInstrumentIsStreamingAudio(hiStateProperty.StreamingAudio);
            }
            catch (PropertyNullException)
            {
            }

			this.ApplyHearingInstrumentConnectingProgress(2);

			// Available programs
			this.availableProgramsProperty = await this.GetProperty<BLE.HI.GNAvailablePrograms>(true);
			this.availableProgramsProperty.OnPropertyChanged += this.AvailableProgramsOnPropertyChanged;
            this.ApplyProgramIsAvailable(availableProgramsProperty.GetAvailablePrograms());
			this.ApplyHearingInstrumentConnectingProgress(2);

            // Proximity pairing info
            this.proximityPairingOffsetProperty = await this.GetProperty<GNProximityPairingOffset>(false);
            // Both are fetched without a read, because ReadProximityPairingInfo writes an offset
            // before each table read.
            this.proximityPairingTableProperty = await this.GetProperty<GNProximityPairingTable>(false);
            await ReadProximityPairingInfo(true);
			this.ApplyHearingInstrumentConnectingProgress(3);

			// Currently active program index
			this.currentActiveProgramProperty = await this.GetProperty<GNCurrentActiveProgram>(true);
			this.currentActiveProgramProperty.OnPropertyChanged += this.CurrentActiveProgramOnPropertyChanged;
            this.ApplyHearingInstrumentSelectedProgramIndex((ProgramIndex) this.currentActiveProgramProperty.GetCurrentActiveProgram());
			this.ApplyHearingInstrumentConnectingProgress(3);

            // Mic attenuation
			this.micAttenuationProperty = await this.GetProperty<BLE.HI.GNMicAttenuation>(true);
			micAttenuationProperty.OnPropertyChanged += MicAttenuationOnPropertyChanged;
            this.ApplyHearingInstrumentMicrophoneVolume(this.micAttenuationProperty.GetProgramIndex(), this.micAttenuationProperty.GetMicrophoneAttenuation());
			this.ApplyHearingInstrumentConnectingProgress(2);

            // Stream attenuation
			this.streamAttenuationProperty = await this.GetProperty<BLE.HI.GNStreamAttenuation>(true);
			streamAttenuationProperty.OnPropertyChanged += StreamAttenuationOnPropertyChanged;
            this.ApplyHearingInstrumentDeviceVolume(this.streamAttenuationProperty.GetProgramIndex(), this.streamAttenuationProperty.GetStreamAttenuation());
			this.ApplyHearingInstrumentConnectingProgress(2);

			// Audio streaming
			this.streamStatusProperty = await this.GetProperty<BLE.HI.GNStreamStatus>(true);
			this.streamStatusProperty.OnPropertyChanged += StreamStatusOnPropertyChanged;
            this.ApplyHearingInstrumentIsDeviceConnected(this.streamStatusProperty.IsConnected);

            try
            {
                this.streamTypeProperty = await this.GetProperty<BLE.HI.GNStreamType>(true);
                this.streamTypeProperty.OnPropertyChanged += StreamTypeOnPropertyChanged;
                this.ApplyHearingInstrumentMixInState(this.streamTypeProperty.StreamType);
            }
            catch (PropertyNullException)
            {
            }

			this.ApplyHearingInstrumentConnectingProgress(2);

            // Critical algo status
            if (this.criticalAlgoStatusProperty == null)
			{
				// The fitting block may already have fetched this property; if it did, the
				// property is only read again, and otherwise it is fetched with a read.
				this.criticalAlgoStatusProperty = await this.GetProperty<BLE.HI.GNCriticalAlgoStatus>(true);
			}
			else
			{
				await this.criticalAlgoStatusProperty.Read ();
			}

            // D1 instruments always get Satisfy set to off; others use the flag for program 0.
            if (this.discoveredHIInfo.IsD1)
            {
                this.ApplyHearingInstrumentSatisfyActivated(false);
            }
            else
            {
                this.ApplyHearingInstrumentSatisfyActivated(this.criticalAlgoStatusProperty.GetSatisfyEnabled(0));
            }

            // Gain info is disabled only for an instrument that has DevInfoDeviceID, connects
            // through the iOSExternal interface, and has the iPhone gain handler flag off for
            // program 0; every other case enables it.
            if (this.deviceInfoDeviceIDProperty != null)
            {
                if (this.hiPlatform.InterfaceType == HIInterfaceType.iOSExternal)
                {
                    this.ApplyHearingInstrumentGainInfoEnabled(this.criticalAlgoStatusProperty.GetIPhoneGainHandlerEnabled(0));
                }
                else
                {
                    this.ApplyHearingInstrumentGainInfoEnabled(true);
                }
            }
            else
            {
                this.ApplyHearingInstrumentGainInfoEnabled(true);
            }

			this.ApplyHearingInstrumentConnectingProgress(2);

			// Satisfy progress
            try
            {
                // Without the datalog result characteristic, the progress value is set to 32767
                // instead.
                var gnReadDatalogAreaResultProperty = await this.GetProperty<BLE.HI.GNReadDatalogAreaResult>(true);
                this.ApplyHearingInstrumentSatisfyProgress(gnReadDatalogAreaResultProperty.GetSatisfyProgressLocal());
            }
            catch (PropertyNullException)
            {
                this.ApplyHearingInstrumentSatisfyProgress(32767);
            }
            
			this.ApplyHearingInstrumentConnectingProgress(3);

			// Gains
			this.gainDataProperty = await this.GetProperty<BLE.HI.GNGainData>(true);
			gainDataProperty.OnPropertyChanged += GainDataOnPropertyChanged;
            this.ApplyHearingInstrumentGainInfo(gainDataProperty.GetGainInfo());
			this.ApplyHearingInstrumentConnectingProgress(3);

			// Feature set
			if (this.allStdFeaturesProperty == null)
			{
                // Features are read again here even after the fitting block, because that block
                // applied them as defaults while this applies them through
                // ApplyProgramStandardFeatures.
                try
                {
                    this.allStdFeaturesProperty = await this.GetProperty<BLE.HI.GNAllStdFeatures>(true);
                }
                catch (PropertyNullException)
                {
                }
			}
			else
			{
				await this.allStdFeaturesProperty.Read ();
			}

			if (this.allStdFeaturesProperty != null)
			{
                this.ApplyProgramStandardFeatures(this.allStdFeaturesProperty.GetAllStdFeatures());
			}
			else
			{
                this.ApplyProgramStandardFeatures(null);
            }
		}

        /// <summary>
        /// Reads proximity pairing table entries one at a time, writing the offset and then reading
        /// the table. Offset 0 marks a remote control pair for accessory type 12 or 13, and offset
        /// 1 marks a BTB pair for 8 or 9. With includePairedStreamers, offsets 2 to 4 set the
        /// accessory type of programs 6 to 8. Returns without changes if either characteristic is
        /// missing.
        /// </summary>
        private async Task ReadProximityPairingInfo(bool includePairedStreamers)
        {
            if (this.proximityPairingOffsetProperty == null || this.proximityPairingTableProperty == null)
            {
                return;
            }

            // While this is set, MelodyOnPropertyChanged does not start another read; a second
            // reader would move the shared offset between this reader's write and read.
            this.ongoingProximityPairingInfoReading = true;

            bool pairedToRemoteControl = false;

            byte accessoryTypeRemoteControl = 0;
            await this.proximityPairingOffsetProperty.SetProximityPairingTableOffset(0);
            await this.proximityPairingTableProperty.Read();
            accessoryTypeRemoteControl = this.proximityPairingTableProperty.GetAccessoryType();
            pairedToRemoteControl = (accessoryTypeRemoteControl == 12 || accessoryTypeRemoteControl == 13); // ExtendedRemote or MobileLink

            this.hearingInstrument.IsRemoteControlPaired = pairedToRemoteControl;

            bool pairedToBTB = false;

            byte accessoryTypeBTB = 0;
            await this.proximityPairingOffsetProperty.SetProximityPairingTableOffset(1);
            await this.proximityPairingTableProperty.Read();
            accessoryTypeBTB = this.proximityPairingTableProperty.GetAccessoryType();
            pairedToBTB = (accessoryTypeBTB == 8 || accessoryTypeBTB == 9); // MobileHeadset or MobileHeadsetKid

            this.hearingInstrument.IsBTBPaired = pairedToBTB;

            if (includePairedStreamers)
            {
                // Program index 6, 7, 8 => proximity pairing table offeset 2, 3, 4
                for (int programIndex = 0; programIndex < 3; programIndex++)
                {
                    // Example: loop index 1 writes offset 3 and updates the program at
                    // ProgramIndex value 7.
                    int proximityPairingTableOffset = programIndex + 2;
                    ProgramIndex programArrayIndex = (ProgramIndex)(programIndex + 6);

                    Program program = this.hearingInstrument.GetProgramForIndex(programArrayIndex) as Program;

                    // Unavailable programs are not read and are set to NoAccessory; accessory
                    // values that the enum does not define also map to NoAccessory.
                    if (program.IsAvailable)
                    {
                        await this.proximityPairingOffsetProperty.SetProximityPairingTableOffset((byte)proximityPairingTableOffset);
                        await this.proximityPairingTableProperty.Read();

                        int intAccessoryType = this.proximityPairingTableProperty.GetAccessoryType();
                        ProgramAccessoryType accessoryType = ProgramAccessoryType.NoAccessory;
                        if (Enum.IsDefined(typeof(ProgramAccessoryType), intAccessoryType)) {
                            accessoryType = (ProgramAccessoryType) intAccessoryType;
                        }

                        program.AccessoryType = accessoryType;
                    }
                    else
                    {
                        program.AccessoryType = ProgramAccessoryType.NoAccessory;
                    }
                }
            }

            this.ongoingProximityPairingInfoReading = false;
        }

		// After reconnect, this method also tries to rediscover remaining characteristics
		private async Task DiscoverRemainingCharacteristics ()
		{
			// These are fetched without reads. ReadRemainingCharacteristics reads them and
			// attaches handlers, so on the first discovery it must run after this method.
			this.melodyProperty = await this.GetProperty<BLE.HI.GNMelody>(false);
            this.ledProperty = await this.GetProperty<BLE.HI.GNLed>(false);
            this.availableProgramsVersionProperty = await this.GetProperty<BLE.HI.GNAvailableProgramsVersion>(false);
		}

		private async Task ReadRemainingCharacteristics()
		{
			// Each value is read, its handler attached, and the value applied, so the model gets
			// the current melody, LED and programs version even if no notification arrives.
			await this.melodyProperty.Read ();
			this.melodyProperty.OnPropertyChanged += MelodyOnPropertyChanged;
            this.ApplyHearingInstrumentMelody(this.melodyProperty.GetMelody());

			await this.ledProperty.Read ();
			this.ledProperty.OnPropertyChanged += LedOnPropertyChanged;
            this.ApplyHearingInstrumentLed(this.ledProperty.GetLed());

			await this.availableProgramsVersionProperty.Read ();
			this.availableProgramsVersionProperty.OnPropertyChanged += AvailableProgramsVersionOnPropertyChanged;
            this.ApplyHearingInstrumentAvailableProgramsVersion(this.availableProgramsVersionProperty.GetAvailableProgramsVersion());
        }

		// Full and partial discovery read program info
		private async Task DiscoverAndReadProgramInfo ()
		{
		    // The three program info characteristics are fetched once and reused; later calls go
		    // straight to the loop.
		    if (this.programNameSelectorProperty == null || this.programNameProperty == null || this.programCategoryProperty == null)
		    {
				this.programNameSelectorProperty = await this.GetProperty<BLE.HI.GNProgramNameSelector>(false);
				this.programNameProperty = await this.GetProperty<BLE.HI.GNProgramName>(false);
				this.programCategoryProperty = await this.GetProperty<BLE.HI.GNProgramCategory>(false);
			}

			// Covers each ProgramIndex value except NotUsed, and on D1 instruments also skips
			// IPhone and BTB; each program that is read adds 3 progress steps.
			foreach (ProgramIndex programIndex in Enum.GetValues(typeof(ProgramIndex)))
			{
				if (programIndex == ProgramIndex.NotUsed) {
					continue;
				}

				if (this.hearingInstrument.Info.IsD1 && (programIndex == ProgramIndex.IPhone || programIndex == ProgramIndex.BTB)) {
					continue;
				}

				// The selector write and the two reads stay together under the lock, because the
				// name and category characteristics answer for whichever program was selected
				// last.
				using (await this.programNameSelectorLock.LockAsync()) 
				{
					await this.programNameSelectorProperty.SetProgramNameSelector((byte)programIndex);

					Program program = this.hearingInstrument.GetProgramForIndex(programIndex) as Program;

					await this.programNameProperty.Read();
					this.ApplyProgramName(program, programNameProperty.GetProgramName());

					await this.programCategoryProperty.Read();
					this.ApplyProgramCategory(program, programCategoryProperty.GetProgramCategory());
				}

				this.ApplyHearingInstrumentConnectingProgress(3);
			}
		}

		// Partial discovery does not remove hearing instrument listeners, neither
		// it is to remain state with the exception of ConnectionState, and to dispose property
		// variables.
		private void RemoveHIPlatformPropertyListerners ()
		{
			// Only notification handlers are detached; the property fields keep their wrappers,
			// and each handler checks its field for null.
			if (this.batteryLevelProperty != null)
			{
				this.batteryLevelProperty.OnPropertyChanged -= this.BatteryLevelOnPropertyChanged;
			}

			if (this.hiStateProperty != null) {
				this.hiStateProperty.OnPropertyChanged -= this.HIStateOnPropertyChanged;
			}

			if (this.availableProgramsProperty != null)
			{
				this.availableProgramsProperty.OnPropertyChanged -= this.AvailableProgramsOnPropertyChanged;
			}

			if (this.currentActiveProgramProperty != null)
			{
				this.currentActiveProgramProperty.OnPropertyChanged -= this.CurrentActiveProgramOnPropertyChanged;
			}

			if (micAttenuationProperty != null)
			{
				micAttenuationProperty.OnPropertyChanged -= MicAttenuationOnPropertyChanged;
			}

			if (this.streamAttenuationProperty != null)
			{
				streamAttenuationProperty.OnPropertyChanged -= StreamAttenuationOnPropertyChanged;
			}

			if (this.streamStatusProperty != null)
			{
				streamStatusProperty.OnPropertyChanged -= StreamStatusOnPropertyChanged;
			}

            if (this.streamTypeProperty != null)
            {
                streamTypeProperty.OnPropertyChanged -= StreamTypeOnPropertyChanged;
            }

			if (gainDataProperty != null)
			{
				gainDataProperty.OnPropertyChanged -= GainDataOnPropertyChanged;
			}

			if (melodyProperty != null)
			{
				melodyProperty.OnPropertyChanged -= MelodyOnPropertyChanged;
			}

			if (ledProperty != null) {
				ledProperty.OnPropertyChanged -= LedOnPropertyChanged;
			}

            if (this.availableProgramsVersionProperty != null)
            {
                availableProgramsVersionProperty.OnPropertyChanged -= AvailableProgramsVersionOnPropertyChanged;
            }
		}

		/// <summary>
		/// Subscribes to model changes that must be written to the instrument and to the model's
		/// async request hooks. It runs once per attach, from the initial discovery or its abort
		/// path, and RemoveHearingModelListeners undoes the same set. The cast expects every entry
		/// in AllPrograms to be a Program.
		/// </summary>
		private void AddHearingModelListeners()
		{
			this.hearingInstrument.PropertyChanged += HearingInstrumentPropertyChanged;

			foreach (var hearingModelProgram in this.hearingInstrument.AllPrograms)
			{
				Program program = hearingModelProgram as Program;

				program.PropertyChanged += ProgramPropertyChanged;
				program.CurrentFeatureValuesChanged += ProgramOnCurrentFeatureValuesChanged;
			}

			this.hearingInstrument.RSSISubscriberCountChanged += HearingInstrumentRSSISubscriberCountChanged;
			// Calling the handler once matches RSSI notifications to the subscribers the model
			// already had before these listeners were added.
			this.HearingInstrumentRSSISubscriberCountChanged (this.hearingInstrument, EventArgs.Empty);

			this.hearingInstrument.OnGetAllGainDataArrayAsync += HearingInstrumentOnGetAllGainDataArrayAsync;
			this.hearingInstrument.OnGetADLInfoAsync += HearingInstrumentOnGetADLInfoAsync;
			this.hearingInstrument.OnGetChallengeResponseAsync += HearingInstrumentOnGetChallengeResponseAsync;
			this.hearingInstrument.OnGetDeviceHistoryRecordAsync += HearingInstrumentOnGetDeviceHistoryRecordAsync;
			this.hearingInstrument.OnApplyRemoteFineTuningPackageAsync += this.HearingInstrumentOnApplyRemoteFineTuningPackageAsync;
		}

		/// <summary>
		/// Removes exactly the handlers that AddHearingModelListeners added; called from detach.
		/// </summary>
		private void RemoveHearingModelListeners()
		{
			this.hearingInstrument.PropertyChanged -= HearingInstrumentPropertyChanged;

			foreach (var hearingModelProgram in this.hearingInstrument.AllPrograms)
			{
				Program program = hearingModelProgram as Program;

				program.PropertyChanged -= ProgramPropertyChanged;
				program.CurrentFeatureValuesChanged -= ProgramOnCurrentFeatureValuesChanged;
			}

			this.hearingInstrument.RSSISubscriberCountChanged -= HearingInstrumentRSSISubscriberCountChanged;

			this.hearingInstrument.OnGetAllGainDataArrayAsync -= HearingInstrumentOnGetAllGainDataArrayAsync;
			this.hearingInstrument.OnGetADLInfoAsync -= HearingInstrumentOnGetADLInfoAsync;
			this.hearingInstrument.OnGetChallengeResponseAsync -= HearingInstrumentOnGetChallengeResponseAsync;
			this.hearingInstrument.OnGetDeviceHistoryRecordAsync -= HearingInstrumentOnGetDeviceHistoryRecordAsync;
			this.hearingInstrument.OnApplyRemoteFineTuningPackageAsync -= this.HearingInstrumentOnApplyRemoteFineTuningPackageAsync;
		}

        /// <summary>
        /// Runs the discovery sequence. isInitialDiscovery is true only from attach, and
        /// performFullDiscovery chooses whether flashing and fitting data are read fresh or taken
        /// from the model. A partial discovery reports Connected before reading melody, LED and
        /// program names, while a full one waits until they are read. DiscoveryAbortedException is
        /// rethrown, and any BLEDeviceException becomes a Disconnected abort.
        /// </summary>
        private async Task DiscoverAndReadHIPlatformCharacteristics(bool isInitialDiscovery, bool performFullDiscovery)
        {
			// The pending flags are cleared at the start, so only requests made during this run
			// are replayed at the end.
			this.ongoingDiscovery = true;
			this.pendingReadProgramInfo = false;
			this.pendingReadProximityPairingInfo = false;

            bool hearingModelListenersAdded = false;

			// Platform connection and bond handlers are attached only on the initial discovery;
			// reconnects reuse them.
			if (isInitialDiscovery)
			{
				this.hiPlatformConnectionState = this.hiPlatform.State;
				this.hiPlatform.OnConnectionStateChanged += this.HiPlatformOnConnectionStateChanged;
				this.hiPlatform.Device.OnDeviceBondStateChanged += this.HiDeviceOnBondStateChanged;
			}

            ApplyHearingInstrumentState (HearingInstrumentState.Connecting);
            // Called directly to copy the current bond state into the model before any bond
            // notification arrives.
            this.HiDeviceOnBondStateChanged(this.hiPlatform.Device);

		    // Progress restarts from zero out of 100 for every discovery, and each
		    // ApplyHearingInstrumentConnectingProgress call below passes its step count toward
		    // that total.
		    this.currentProgressStep = 0;
		    this.totalProgressSteps = 100;
		    this.skippedProgressSteps = 0;
            ApplyHearingInstrumentConnectingProgress(2);

			try {
				// Continuous discovery steps
				if (!this.skipSecurityStatusCheck) {
					await this.DiscoverAndCheckSecurityStatus();
				}
				this.ApplyHearingInstrumentConnectingProgress(2);

				await this.DiscoverAndCheckProductInformation();
				this.ApplyHearingInstrumentConnectingProgress(3);

				if (await this.DiscoverAndCheckFirmware()) {
					// Because the hearing instrument has been upgraded, a reconnect counts as a full discovery
					performFullDiscovery = true;
				}
				this.ApplyHearingInstrumentConnectingProgress(3);

				await this.DiscoverAndCheckHearingSystemConfiguration();
				this.ApplyHearingInstrumentConnectingProgress(3);

                // Steps replacing a full discovery
				await this.DiscoverAndReadFlashingDependentCharacteristics(performFullDiscovery);
				this.ApplyHearingInstrumentConnectingProgress(3);
				await this.DiscoverAndReadFittingDependentCharacteristics(performFullDiscovery);
				this.ApplyHearingInstrumentConnectingProgress(3);

                // Continuous discovery
				await this.DiscoverAndReadStateDependentCharacteristics();
				this.ApplyHearingInstrumentConnectingProgress(3);

				// Config not continously maintained
				await this.DiscoverRemainingCharacteristics();
				this.ApplyHearingInstrumentConnectingProgress(3);
				// For optimization
				await this.availableProgramsVersionProperty.Read();
				this.AvailableProgramsVersionOnPropertyChanged(this.availableProgramsVersionProperty);
				this.ApplyHearingInstrumentConnectingProgress(3);

				// Partial discovery: the model is marked Connected at this point, before
				// ReadRemainingCharacteristics runs.
				if (!performFullDiscovery)
				{
					this.hiPlatformConnectionState = HIPlatformConnectionState.TrustedConnected;

					// Partial discovery
					if (isInitialDiscovery)
					{
						AddHearingModelListeners();
						hearingModelListenersAdded = true;
					}
					this.ApplyHearingInstrumentConnectingProgress(3);

					ApplyHearingInstrumentState (HearingInstrumentState.Connected);
				}

				await this.ReadRemainingCharacteristics();
				this.ApplyHearingInstrumentConnectingProgress(1);

				// The pending flag is cleared before this read because the read already covers any
				// change that queued it.
				if (!programInfoDiscovered)
				{
					//Gets called here now because we need the Dynamic Program ready.
					pendingReadProgramInfo = false;
					await this.DiscoverAndReadProgramInfo();
				}

				if (performFullDiscovery) {
					// Full discovery
					this.hiPlatformConnectionState = HIPlatformConnectionState.TrustedConnected;
					if (isInitialDiscovery) {
						this.AddHearingModelListeners();
						hearingModelListenersAdded = true;
					}
					this.ApplyHearingInstrumentConnectingProgress(1);

					this.ApplyHearingInstrumentState(HearingInstrumentState.Connected);
				}

				// Cleared before the pending reads are replayed, so notifications that arrive
				// during those reads act directly instead of queuing again.
				this.ongoingDiscovery = false;

				if (this.pendingReadProgramInfo)
				{
					this.pendingReadProgramInfo = false;
					await this.DiscoverAndReadProgramInfo();
				}

				if (this.pendingReadProximityPairingInfo)
				{
					this.pendingReadProximityPairingInfo = false;
					await this.ReadProximityPairingInfo(true);
				}
			}
			catch (DiscoveryAbortedException) {
				// An initial discovery that fails still adds the model listeners, unless detach
				// has already run, so the model stays connected to the binding for a later
				// reconnect.
				if (isInitialDiscovery && !hearingModelListenersAdded && !this.hasBeenDetached)
				{
					this.AddHearingModelListeners();
				}

				throw;
			}
			catch (BLEDeviceException) {
				if (isInitialDiscovery && !hearingModelListenersAdded && !this.hasBeenDetached)
				{
					this.AddHearingModelListeners();
				}

				// Any BLE device failure during discovery reaches callers as a Disconnected abort.
				throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
			}
			finally {
				this.ongoingDiscovery = false;
			}
        }

		//
		// Part 3: Overrides of public methods
		//
		public override async Task AttachHearingInstrumentToHIPlatform (IHearingInstrument hearingInstrumentParam, IHIPlatform hiPlatformParam, bool skipSecurityStatusCheckParam, string bimodallyPairedDeviceUUIDParam, string bimodallyPairedDeviceOwnIdParam, TrustedBondInformation? trustedBondInformationParam = null)
		{
            // Stores the instrument, platform and bonding details, pushes UUID, seeded flag and
            // bimodal values into the model, and then runs the initial discovery. The hearing
            // model is obtained by blocking on Singleton.Get, so this method holds its caller
            // until that task completes.
            if (hiPlatformParam == null)
            {
                throw new Exception("The live platform binding is not supposed to work without a hi platform");
            }

			this.hearingInstrument = hearingInstrumentParam as HearingInstrument;
			this.hiPlatform = hiPlatformParam;
			this.skipSecurityStatusCheck = skipSecurityStatusCheckParam;
			this.bimodallyPairedDeviceUUID = bimodallyPairedDeviceUUIDParam;
			this.bimodallyPairedDeviceOwnId = bimodallyPairedDeviceOwnIdParam;
			this.trustedBondInformation = trustedBondInformationParam;

			var getHearingModelTask = Singleton.Get<IHearingModel>();
			getHearingModelTask.Wait();
			this.hearingModel = getHearingModelTask.Result as HearingModel;

			this.ApplyHearingInstrumentUUID(this.hiPlatform.Device.UUID.ToString());
			this.ApplyHearingInstrumentIsSeeded(this.skipSecurityStatusCheck);
			this.ApplyHearingInstrumentBimodallyPairedDeviceUUID(this.bimodallyPairedDeviceUUID);
			this.ApplyHearingInstrumentBimodallyPairedDeviceOwnId (this.bimodallyPairedDeviceOwnId);

			// Example: a fresh instrument in state NotUsed gets a full discovery, while one
			// already Paired from earlier gets a partial discovery that keeps its stored flashing
			// data.
			bool performFullDiscovery = this.hearingInstrument.State == HearingInstrumentState.NotUsed;

            await DiscoverAndReadHIPlatformCharacteristics (true, performFullDiscovery);
        }

		/// <summary>
		/// Detaches platform, RSSI, model and notification handlers, and sets hasBeenDetached so a
		/// later discovery abort does not reattach model listeners.
		/// </summary>
		public override void DetachHearingInstrumentFromHIPlatform (bool forget)
		{
			this.hiPlatform.OnConnectionStateChanged -= this.HiPlatformOnConnectionStateChanged;
			this.hiPlatform.Device.OnDeviceBondStateChanged -= this.HiDeviceOnBondStateChanged;

			if (this.hearingModel.LiveHearingSystem.GetHearingSystemConfiguration() != HearingSystemConfiguration.None)
			{
				// Paired when a hearing system configuration other than None exists; otherwise
				// NotUsed, which makes the next attach perform a full discovery.
				this.ApplyHearingInstrumentState(HearingInstrumentState.Paired);
			}
			else
			{
				this.ApplyHearingInstrumentState(HearingInstrumentState.NotUsed);
			}

			// Tell device to stop notifications for RSSI
			if (this.rssiSubscriberCount > 0)
			{
				// A count above zero means HiDeviceOnRSSIReceived is attached, by the rule kept in
				// HearingInstrumentRSSISubscriberCountChanged.
				this.hiPlatform.Device.OnRSSIReceived -= this.HiDeviceOnRSSIReceived;
			}

			this.RemoveHearingModelListeners();
			this.RemoveHIPlatformPropertyListerners();

			this.hasBeenDetached = true;
		}

		//
		// Part 4: Methods related to applying HI platform values to the hearing model, and vice versa
		//

		private void HearingInstrumentRSSISubscriberCountChanged(object sender, EventArgs e)
		{
			// Attaches the RSSI handler only when the count goes from zero to positive, and
			// detaches it only when it goes back to zero. Example: a change from 0 to 2 attaches,
			// 2 to 3 does nothing, and 3 to 0 detaches.
			if (this.rssiSubscriberCount == 0 && this.hearingInstrument.RSSISubscriberCount > 0) {
				// RSSI does not lead to GetAllGainDataArray request => We need to apply RSSI ourselves					
				// Instruct device to notify about RSSI changes
				this.hiPlatform.Device.OnRSSIReceived += HiDeviceOnRSSIReceived;
			}
			else if (this.rssiSubscriberCount > 0 && this.hearingInstrument.RSSISubscriberCount == 0)
			{
				// Instruct device to stop notifications for RSSI
				this.hiPlatform.Device.OnRSSIReceived -= HiDeviceOnRSSIReceived;
			}

			// The cached count is what the next call and DetachHearingInstrumentFromHIPlatform
			// compare against.
			this.rssiSubscriberCount = this.hearingInstrument.RSSISubscriberCount;
		}

		// Also known as GNLastFittedID_P3
		private async void HearingInstrumentLastFittedIdChanged()
		{
			// Writes the model's last fitted id only when it differs from the characteristic's
			// cached value. Write failures are swallowed, because an exception leaving an async
			// void method would be raised on the caller's synchronization context.
			ulong lastFittedIDToSet = this.hearingInstrument.LastFittedId;

            // Until discovery has fetched the characteristic there is nothing to compare against
            // or write to, so the change is dropped.
            if (this.lastFittedIDProperty == null)
            {
                return;
            }

			if (lastFittedIDToSet != this.lastFittedIDProperty.GetLastFittedID())
			{
				try
				{
					await this.lastFittedIDProperty.SetLastFittedID(lastFittedIDToSet);
				}
				catch (Exception)
				{
				}
			}
		}

		private async void HearingInstrumentSelectedProgramIndexChanged()
		{
			// Acts only when the selected index differs from the instrument's active program.
			// OngoingProgramChange stays true across the write and the gain re-read, and is
			// cleared in finally even on failure.
			byte currentActiveProgramToSet = (byte)this.hearingInstrument.SelectedProgramIndex;

            // Both properties are needed, because gain info is read again after the switch and
            // applied to the model.
            if (this.currentActiveProgramProperty == null || gainDataProperty == null)
            {
                return;
            }

            if (currentActiveProgramToSet != currentActiveProgramProperty.GetCurrentActiveProgram())
			{
				this.hearingInstrument.OngoingProgramChange = true;

				try
				{
					await this.currentActiveProgramProperty.SetCurrentActiveProgram(currentActiveProgramToSet);

					await this.gainDataProperty.Read();
					this.ApplyHearingInstrumentGainInfo(gainDataProperty.GetGainInfo());
				}
				catch (Exception)
				{
				}
				finally
				{
					this.hearingInstrument.OngoingProgramChange = false;
				}
			}
		}

		private async void HearingInstrumentMicrophoneVolumeChanged()
		{
			var microphoneVolumeToSet = this.hearingInstrument.MicrophoneVolume;
			// A muted volume is written as attenuation 0; otherwise CurrentVolume is written
			// unchanged. Example: Muted with CurrentVolume 7 writes 0.
			byte microphoneAttenuationtoSet = microphoneVolumeToSet.Muted ? (byte)0 : microphoneVolumeToSet.CurrentVolume;

            if (this.micAttenuationProperty == null)
            {
                return;
            }

			try
			{
				await this.micAttenuationProperty.SetMicrophoneAttenuation(microphoneAttenuationtoSet);
			}
			catch (Exception)
			{
			}
		}

		private async void HearingInstrumentDeviceVolumeChanged()
		{
			var streamVolumeToSet = this.hearingInstrument.DeviceVolume;
			// Same rule as the microphone: muted writes 0, otherwise CurrentVolume is written.
			byte streamAttenuationToSet = streamVolumeToSet.Muted ? (byte)0 : streamVolumeToSet.CurrentVolume;

            if (this.streamAttenuationProperty == null)
            {
                return;
            }

			try
			{
				await streamAttenuationProperty.SetStreamAttenuation(streamAttenuationToSet);
			}
			catch (Exception)
			{
			}
		}

		private async void HearingInstrumentGainInfoChanged()
		{
			var gainInfoToSet = this.hearingInstrument.GainInfo;
            if (this.gainDataProperty == null)
            {
                return;
            }

		    BLE.HI.GainInfoBLE gainInfoBLE;
            if (gainInfoToSet.IsP4P5)
			{
                // if we are P4 or P5, only set the limited set of parameters, that we either have 
                // to set to zero, or these two different enums for frequencies
                gainInfoBLE = new BLE.HI.GainInfoBLE(
			        (sbyte)gainInfoToSet.Bass,
				    (sbyte)gainInfoToSet.Treble,
				    (byte)gainInfoToSet.CutoffFrequencySelector);
			}
			else
			{
                // Other instruments get the full set: the middle band, both crossover selectors,
                // and all gain handles copied into an array.
                gainInfoBLE = new BLE.HI.GainInfoBLE(
					(sbyte)gainInfoToSet.Bass,
					(sbyte)gainInfoToSet.Middle,
					(sbyte)gainInfoToSet.Treble,
					(byte)gainInfoToSet.CrossoverFrequencyLowSelector,
					(byte)gainInfoToSet.CrossoverFrequencyHighSelector, 
                    gainInfoToSet.GainHandles.ToArray ());
			}
			
            try
			{
				await gainDataProperty.SetGainInfo(gainInfoBLE);
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Writes the model melody as a byte; nothing is written until discovery has fetched the
        /// melody characteristic.
        /// </summary>
        private async void HearingInstrumentMelodyChanged()
        {
            var melodyToSet = this.hearingInstrument.Melody;

            if (this.melodyProperty == null)
            {
                return;
            }

            try
            {
                await this.melodyProperty.SetMelody((byte) melodyToSet);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the model LED setting as a byte, under the same conditions as the melody.
        /// </summary>
        private async void HearingInstrumentLedChanged()
        {
            var ledToSet = this.hearingInstrument.Led;

            if (this.ledProperty == null)
            {
                return;
            }

            try
            {
                await this.ledProperty.SetLed((byte) ledToSet);
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Serves the model's request for all gain data. It fetches the characteristic on first use
		/// and returns the raw bytes of its read, or null when the characteristic is missing or any
		/// step throws.
		/// </summary>
		private async Task<byte[]> HearingInstrumentOnGetAllGainDataArrayAsync()
		{
			byte[] response = null;

			try {
                if (this.allGainDataProperty == null)
                {
                    try
                    {
                        allGainDataProperty = await this.GetProperty<BLE.HI.GNAllGainData>(false);
                    }
                    catch (PropertyNullException)
                    {
                    }
                }

				if (this.allGainDataProperty != null) {
					response = await this.allGainDataProperty.Read ();
				}
			}
			catch (Exception) {
				// In case GetAllGainDataArray is not supported
			}

			return response;
		}

		/// <summary>
		/// Returns ADLInfo.Default() unless the ADL characteristic exists and reads without error;
		/// in that case both data and timestamp come from that read.
		/// </summary>
		private async Task<ADLInfo> HearingInstrumentOnGetADLInfoAsync()
		{
			ADLInfo adlInfo = ADLInfo.Default();

            try
			{
                if (this.readADLProperty == null)
                {
                    try
                    {
                        this.readADLProperty = await this.GetProperty<BLE.HI.GNReadADL>(false);
                    }
                    catch (PropertyNullException)
                    {
                    }
                }

				if (this.readADLProperty != null)
				{
					adlInfo.ADLData = await this.readADLProperty.Read();

					// Timestamp is set after property is read due to an iOS bug
					// that sets a random ADL value initially
					adlInfo.Timestamp = this.readADLProperty.Timestamp;
				}
			}
			catch (Exception)
			{
				// In case GetADLInfo is not supported
			}

			return adlInfo;
		}

		/// <summary>
		/// Writes the challenge into the cloud login characteristic and returns the bytes read back
		/// afterwards, or null when the characteristic is missing or any step throws.
		/// </summary>
		private async Task<byte[]> HearingInstrumentOnGetChallengeResponseAsync(byte[] challenge)
		{
			byte[] response = null;

            try
			{
                if (this.cloudLoginProperty == null)
                {
                    try
                    {
                        this.cloudLoginProperty = await this.GetProperty<BLE.HI.GNCloudLogin>(false);
                    }
                    catch (PropertyNullException)
                    {
                    }
                }

                if (this.cloudLoginProperty != null)
				{
					this.cloudLoginProperty.SetChallenge(challenge);
					response = await cloudLoginProperty.Read();
				}
			}
			catch (Exception)
			{
				// In case GetChallengeResponse is not supported
			}

			return response;
		}

		/// <summary>
		/// Same pattern as the challenge response, using the device history record characteristic;
		/// it returns null when that characteristic is missing or fails.
		/// </summary>
		private async Task<byte[]> HearingInstrumentOnGetDeviceHistoryRecordAsync(byte[] challenge)
		{
			byte[] response = null;

			try {
                if (deviceHistoryRecordProperty == null)
                {
                    try
                    {
                        this.deviceHistoryRecordProperty = await this.GetProperty<BLE.HI.GNDHR>(false);
                    }
                    catch (PropertyNullException)
                    {
                    }
				}

                if (deviceHistoryRecordProperty != null) {
					deviceHistoryRecordProperty.SetChallenge (challenge);
					response = await deviceHistoryRecordProperty.Read ();
				}
			}
			catch (Exception) {
				// In case device history is not supported
			}

			return response;
		}

		/// <summary>
		/// A certificate notification ends the wait without marking success, so the caller reports
		/// a failure that includes the certificate characteristic's data.
		/// </summary>
		private void RftCertificatePropertyOnPropertyChangedDuringWriteRFTCertificate (IHIProperty property)
		{
			this.writeRFTCertificateTimedOut = false;
			this.writeRFTCertificateMRE.Set ();
		}

		/// <summary>
		/// A notify notification is the success signal for the certificate step.
		/// </summary>
		private void RftNotifyPropertyOnPropertyChangedDuringWriteRFTCertificate (IHIProperty property)
		{
			this.writeRFTCertificateSucceeded = true;
			this.writeRFTCertificateTimedOut = false;
			this.writeRFTCertificateMRE.Set ();
		}

		/// <summary>
		/// Success signal for the fitting block step.
		/// </summary>
		private void RftNotifyPropertyOnPropertyChangedDuringWriteRFTFittingBlock (IHIProperty property)
		{
			this.writeRFTFittingBlockSucceeded = true;
			this.writeRFTFittingBlockMRE.Set ();
		}

        /// <summary>
        /// Applies a remote fine tuning package in stages. Progress is 0 at the start, 0.05 after
        /// the RFT characteristics are fetched, 0.1 after the certificate, 0.1 to 0.9 while the
        /// fitting block streams, 0.95 after confirmation, and 1 once the instrument has left
        /// Connected. The package is checked against the instrument's Bluetooth address and HIID
        /// before anything is written, and the token is checked between stages and before each
        /// chunk.
        /// </summary>
        private async Task HearingInstrumentOnApplyRemoteFineTuningPackageAsync(byte[] rftInitialAuthenticationPackage, byte[] encryptedFittingBlock, IProgress<double> progressObserver = null, CancellationToken? token = null)
        {
			if (progressObserver != null) {
				progressObserver.Report (0);
			}

			if (this.rftCertificateProperty == null || this.rftWriteProperty == null || this.rftNotifyProperty == null)
			{
				// The three RFT characteristics are fetched in order; a missing one stops the
				// later fetches, and the null check below catches it.
				try
				{
					this.rftCertificateProperty = await this.GetProperty<BLE.HI.GNRFTCertificate>(false);
					this.rftWriteProperty = await this.GetProperty<BLE.HI.GNRFTWrite>(false);
					this.rftNotifyProperty = await this.GetProperty<BLE.HI.GNRFTNotify>(false);
				}
				catch (PropertyNullException)
				{
				}
			}

			if (progressObserver != null) {
				progressObserver.Report (0.05);
			}

			// If any of the three RFT characteristics is missing, the method throws after
			// reporting 0.05 progress.
			if (this.rftCertificateProperty == null || this.rftWriteProperty == null || this.rftNotifyProperty == null) {
				throw new NotSupportedException("Remote fine tuning is not supported by this hearing instrument");
			}

			RFTInitialAuthentication rftInitialAuthentication = null;
			// Parse errors are swallowed, so any malformed package ends in the same
			// ArgumentException below.
			try
			{
				rftInitialAuthentication = new RFTInitialAuthentication(rftInitialAuthenticationPackage);
			}
			catch (Exception)
			{
			}

			if (rftInitialAuthentication == null ||
				rftInitialAuthentication.HIID == null ||
				rftInitialAuthentication.HiRFTAuthenticationDataLength == 0 ||
				rftInitialAuthentication.HiRFTAuthenticationData == null)
			{
				throw new ArgumentException("rftInitialAuthenticationPackage has wrong length or contains invalid data");
			}

			// The package must name this instrument: its address must equal the model's
			// BluetoothAddress and its HIID must match byte for byte, with two null arrays
			// counting as equal.
			if (rftInitialAuthentication.BtAddress != this.hearingInstrument.Info.BluetoothAddress ||
				!CompareByteArrays(rftInitialAuthentication.HIID, this.hearingInstrument.Info.HIID))
			{
				throw new ArgumentException("rftInitialAuthenticationPackage is not intended for this hearing instrument");
			}
				
			// Handlers are attached and flags reset before the certificate write, so a
			// notification that arrives during the write is still caught.
			this.rftNotifyProperty.OnPropertyChanged += this.RftNotifyPropertyOnPropertyChangedDuringWriteRFTCertificate;
			this.rftCertificateProperty.OnPropertyChanged += this.RftCertificatePropertyOnPropertyChangedDuringWriteRFTCertificate;

			this.writeRFTCertificateSucceeded = false;
			this.writeRFTCertificateTimedOut = true;
			this.writeRFTCertificateMRE.Reset ();

			await this.rftCertificateProperty.Write(rftInitialAuthentication.HiRFTAuthenticationData);

			// Waits on a pool thread for up to 30 seconds for either notification.
			await Task.Run(() => this.writeRFTCertificateMRE.WaitOne(TimeSpan.FromSeconds(30)), token != null ? token.Value : CancellationToken.None);

			if (progressObserver != null) {
				progressObserver.Report (0.1);
			}

			this.rftNotifyProperty.OnPropertyChanged -= this.RftNotifyPropertyOnPropertyChangedDuringWriteRFTCertificate;
			this.rftCertificateProperty.OnPropertyChanged -= this.RftCertificatePropertyOnPropertyChangedDuringWriteRFTCertificate;

			// Success requires the notify notification; a certificate notification or a timeout
			// both lead here, with the certificate data shown in colon hex form.
			if (!this.writeRFTCertificateSucceeded)
			{
				throw new RFTCertificateException("Writing RFT certificate failed: " + ByteArrayToString(rftCertificateProperty.Data));
			}

			if (token != null) {
				token.Value.ThrowIfCancellationRequested();
			}

			this.rftNotifyProperty.OnPropertyChanged += this.RftNotifyPropertyOnPropertyChangedDuringWriteRFTFittingBlock;

			this.writeRFTFittingBlockSucceeded = false;
			this.writeRFTFittingBlockMRE.Reset ();

			// Require some time for calculating HMAC700 on slow devices
			if (this.hearingModel.RunningOnDroid) {
				await Task.Delay(2000);
			}

			// Ask hearing instrument for highest MTU size that it will accept
			uint gnAttMtu = 176;
			// The negotiated MTU minus the 3-byte header becomes the chunk size; without a device,
			// the requested 176 is used as it is.
			if (this.hiPlatform != null && this.hiPlatform.Device != null)
			{
				uint mtu = await this.hiPlatform.Device.RequestMTU (gnAttMtu);
				gnAttMtu = mtu - 3 /* ble header */;
			}

			for (int offset = 0; offset < encryptedFittingBlock.Length;) 
			{
				if (token != null) {
					token.Value.ThrowIfCancellationRequested();
				}

				// Example: a 400-byte block with a negotiated MTU of 185 gives chunks of 182, 182
				// and 36 bytes, reporting progress of 0.464, 0.828 and 0.9.
				int size = Math.Min((int)gnAttMtu, encryptedFittingBlock.Length - offset);
				byte[] b = new byte[size];
				Array.Copy(encryptedFittingBlock, offset, b, 0, size);
				offset += size;

				await rftWriteProperty.Write(b);

				if (progressObserver != null) {
					progressObserver.Report (0.1 + 0.8 * (double)offset / (double)encryptedFittingBlock.Length);
				}
			}

			if (token != null) {
				token.Value.ThrowIfCancellationRequested();
			}

			// The notify characteristic confirms the whole block; if no notification arrives
			// within 30 seconds, this step fails.
			await Task.Run(() => this.writeRFTFittingBlockMRE.WaitOne(TimeSpan.FromSeconds(30)), token != null ? token.Value : CancellationToken.None);

			this.rftNotifyProperty.OnPropertyChanged -= this.RftNotifyPropertyOnPropertyChangedDuringWriteRFTFittingBlock;

			if (!this.writeRFTFittingBlockSucceeded)
			{
				throw new RFTFittingBlockException("Writing RFT fitting block failed (write operation timed out)");
			}

			if (progressObserver != null) {
				progressObserver.Report (0.95);
			}

			try
			{
				// A final write of two zero bytes follows, and a BLEDeviceException here is
				// ignored so the code goes on to the disconnect wait.
				await rftWriteProperty.Write(new byte[2]);
			}
			catch (BLEDeviceException)
			{
			}

			// If the instrument is still Connected, waits up to 30 seconds for it to leave that
			// state, and throws RFTRebootHIException if it is still Connected afterwards; if it
			// has already left, the wait is skipped.
			if (this.hearingInstrument.State == HearingInstrumentState.Connected)
			{
				// Wait for hearing instrument to disconnect
				this.hearingInstrument.PropertyChanged += this.HearingInstrumentOnPropertyChangedWaitForHIDisconnected;

				this.WaitForHIDisconnectedMRE.Reset();
				await Task.Run(() => this.WaitForHIDisconnectedMRE.WaitOne(30000), token != null ? token.Value : CancellationToken.None);

				this.hearingInstrument.PropertyChanged -= this.HearingInstrumentOnPropertyChangedWaitForHIDisconnected;

				if (this.hearingInstrument.State == HearingInstrumentState.Connected) {
					throw new RFTRebootHIException("Timeout while waiting for hearing instrument to start up after reboot");
				}
			}

			if (token != null) {
				token.Value.ThrowIfCancellationRequested();
			}

			if (progressObserver != null) {
				progressObserver.Report (1);
			}
        }

		/// <summary>
		/// True when both arrays are null, or when they have the same length and the same bytes;
		/// one null and one non-null gives false. Example: {1,2} and {1,2} give true, {1,2} and
		/// {1,3} give false.
		/// </summary>
		private static bool CompareByteArrays(byte[] ba1, byte[] ba2)
		{
			if (ba1 != null && ba2 != null)
			{
				if (ba1.Length != ba2.Length)
				{
					return false;
				}

				for (int i = 0; i < ba1.Length; i++)
				{
					if (ba1[i] != ba2[i])
					{
						return false;
					}
				}

				return true;
			}

			return ba1 == null && ba2 == null;
		}

        /// <summary>
        /// Routes model property changes to the matching write method. Changes raised while
        /// RaisingDependentProperties is set are ignored. All writes are skipped while
        /// ongoingModelUpdate is set, except GainInfo when OngoingGainInfoAlignment is also set.
        /// Each branch starts an async void method without waiting for the write.
        /// </summary>
        private void HearingInstrumentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		    var hiLiveParameters = sender as HearingInstrument;
            if (hiLiveParameters.RaisingDependentProperties)
            {
                return;
            }

            if (!this.ongoingModelUpdate && e.PropertyName == PropertyUtility.GetPropertyName(() => hiLiveParameters.LastFittedId))
			{
				HearingInstrumentLastFittedIdChanged();
			}
            else if (!this.ongoingModelUpdate && e.PropertyName == PropertyUtility.GetPropertyName(() => hiLiveParameters.SelectedProgramIndex))
			{
				HearingInstrumentSelectedProgramIndexChanged();
			}
            else if (!this.ongoingModelUpdate && e.PropertyName == PropertyUtility.GetPropertyName(() => hiLiveParameters.MicrophoneVolume))
			{
				HearingInstrumentMicrophoneVolumeChanged();
			}
			else if (!this.ongoingModelUpdate && e.PropertyName == PropertyUtility.GetPropertyName(() => hiLiveParameters.DeviceVolume))
			{
				HearingInstrumentDeviceVolumeChanged();
			}
			else if ((!this.ongoingModelUpdate || hiLiveParameters.OngoingGainInfoAlignment) && e.PropertyName ==
					 PropertyUtility.GetPropertyName(() => hiLiveParameters.GainInfo))
			{
				HearingInstrumentGainInfoChanged();
			}
			else if (!this.ongoingModelUpdate && e.PropertyName == PropertyUtility.GetPropertyName(() => hiLiveParameters.Melody))
			{
				HearingInstrumentMelodyChanged();
			}
			else if (!this.ongoingModelUpdate && e.PropertyName == PropertyUtility.GetPropertyName(() => hiLiveParameters.Led))
			{
				HearingInstrumentLedChanged();
			}
		}

		/// <summary>
		/// Writes a renamed program's name. Under the selector lock it selects the program, writes
		/// the name, then reads GNAvailableProgramsVersion up to three times until the value
		/// differs from the one before the write. ongoingProgramNameChange covers that span, so
		/// AvailableProgramsVersionOnPropertyChanged does not read all names back meanwhile.
		/// Nothing is written if the version characteristic has not been fetched yet.
		/// </summary>
		private async void ProgramNameChanged(ProgramIndex programIndex)
		{
			string programName = this.hearingInstrument.GetProgramForIndex(programIndex).Name;

			try
			{
				if (this.programNameSelectorProperty == null || this.programNameProperty == null)
				{
					this.programNameSelectorProperty = await this.GetProperty<BLE.HI.GNProgramNameSelector>(false);
					this.programNameProperty = await this.GetProperty<BLE.HI.GNProgramName>(false);
				}

                if (this.availableProgramsVersionProperty == null)
                {
                    return;
                }

				using (await this.programNameSelectorLock.LockAsync())
				{
					ongoingProgramNameChange = true;

					// Example: the version is 4 before the write; reads of 4 and then 5 stop after
					// the second read, while three reads of 4 end the loop without error.
					uint availableProgramsVersion = this.availableProgramsVersionProperty.GetAvailableProgramsVersion();
					await this.programNameSelectorProperty.SetProgramNameSelector((byte)programIndex);
					await this.programNameProperty.SetProgramName(programName);

					// Ensure that GNAvailableProgramsVersion has been updated
					for (int retryAttempt = 0; retryAttempt < 3; retryAttempt++)
					{
						await this.availableProgramsVersionProperty.Read();

						if (this.availableProgramsVersionProperty.GetAvailableProgramsVersion() != availableProgramsVersion)
						{
							break;
						}
					}

					ongoingProgramNameChange = false;
				}
			}
			catch (Exception)
			{
				// Don't let exception bubble to the UI.
			}
			finally
			{
				ongoingProgramNameChange = false;
			}
		}

		/// <summary>
		/// Only name changes are forwarded, and only while ongoingModelUpdate is not set.
		/// </summary>
		private void ProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var program = sender as Program;

			if (!this.ongoingModelUpdate && e.PropertyName == PropertyUtility.GetPropertyName(() => program.Name))
			{
				ProgramNameChanged(program.Index);
			}
		}

		/// <summary>
		/// Writes the standard features of the currently selected program, outside
		/// ongoingModelUpdate or during a feature alignment or reapply. On P6 firmware whose
		/// revision ends in P662, the full features array is also rewritten with this program's
		/// entry replaced at its index; this step is skipped if that array characteristic was never
		/// fetched.
		/// </summary>
		private async void ProgramOnCurrentFeatureValuesChanged()
		{
			var program = this.hearingInstrument.GetSelectedProgram() as Program;
			if (!this.ongoingModelUpdate || program.OngoingStandardFeaturesAlignment || program.OngoingStandardFeaturesReapply) {
				try
				{
					if (this.stdFeaturesProperty == null)
					{
						this.stdFeaturesProperty = await this.GetProperty<BLE.HI.GNStdFeatures>(false);
					}

					await stdFeaturesProperty.SetStdFeatures(program.StandardFeatures.StandardFeaturesBLE);

					// Principal only - set StdFeatures array property containing all current values
					if (this.hearingInstrument.Info.IsP6)
					{
						// Necessary due to platform bug
						if (this.hearingInstrument.Info.FirmwareRevision.EndsWith("P662"))
						{
							if (this.allStdFeaturesProperty == null)
							{
								return;
							}

							BLE.HI.StandardFeaturesBLE[] standardFeaturesBLEs = this.allStdFeaturesProperty.GetAllStdFeatures();
							standardFeaturesBLEs[(int) program.Index] = program.StandardFeatures.StandardFeaturesBLE;
							await this.allStdFeaturesProperty.SetAllStdFeatures(standardFeaturesBLEs);
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Establishes the trusted bond while the platform is NotTrustedConnected or
		/// StartingTrustedBond. BLE write or read failures, and AuthExceptions other than
		/// SharedIndexNotSupported, are retried after 2 seconds, up to 10 times, and the next
		/// failure raises DiscoveryAbortedDuringReconnect with Disconnected.
		/// SharedIndexNotSupported reports TrustedBond and other BLE errors report Disconnected,
		/// both without retry.
		/// </summary>
		private async Task EstablishTrustedBond(IHIPlatform hiPlatform, TrustedBondInformation information)
		{
			bool recoverableExceptionDuringTrustedBondEstablishment = false;
			int nbOfRetryAttempts = 0;
			do
			{
				try
				{
					bool aborted = false;

					// Example: failures 1 to 10 each increment nbOfRetryAttempts and wait 2
					// seconds before trying again; failure 11 finds the count at 10, sets aborted,
					// and the loop ends because the flag was just cleared.
					if (recoverableExceptionDuringTrustedBondEstablishment) {
						recoverableExceptionDuringTrustedBondEstablishment = false;

						if (nbOfRetryAttempts < 10) {
							nbOfRetryAttempts++;
							await Task.Delay(2000);
						}
						else {
							if (this.DiscoveryAbortedDuringReconnect != null) {
								this.DiscoveryAbortedDuringReconnect(DiscoveryAbortReason.Disconnected);
							}
							aborted = true;
						}
					}

					if (!aborted) {
						// Any other platform state skips the call, which also ends the loop.
						if (hiPlatform.State == BLE.HI.HIPlatformConnectionState.NotTrustedConnected || hiPlatform.State == BLE.HI.HIPlatformConnectionState.StartingTrustedBond) {
							await hiPlatform.EstablishTrustedBond(information);
						}
					}

				}
				catch (AuthException e)
				{
					if (e is SharedIndexNotSupported)
					{
						if (this.DiscoveryAbortedDuringReconnect != null) {
							this.DiscoveryAbortedDuringReconnect(DiscoveryAbortReason.TrustedBond);
						}
					}
					else
					{
						recoverableExceptionDuringTrustedBondEstablishment = true;
						continue;
					}
				}
				catch (BLEDeviceException e)
				{
					if (e is BLEDeviceWriteException || e is BLEDeviceReadException)
					{
						//	A write exception might mean that the attempt to create a key message succeeded, but writing that message
						//	to the client-command characteristic failed. Should this happen after every single detail of how localdevice
						//	works is perfected (this cannot be guaranteed), then this would mean that the hi would create a fried local
						//	key, but our localdevice instance would know nothing about it.
						//	A brief disconnect/reconnect will reveal the issue and re-create keys on both sides.
						//	Same applies to trying to set the log name during pairing.
						recoverableExceptionDuringTrustedBondEstablishment = true;
						continue;
					}
					else
					{
						if (this.DiscoveryAbortedDuringReconnect != null) {
							this.DiscoveryAbortedDuringReconnect(DiscoveryAbortReason.Disconnected);
						}
					}
				}
			} while (recoverableExceptionDuringTrustedBondEstablishment);
		}

		/// <summary>
		/// Acts only on a change away from the state cached in hiPlatformConnectionState, which is
		/// updated after the awaited work. Disconnected detaches notification handlers and moves
		/// the model to Paired or NotUsed. NotTrustedConnected starts bonding when bond information
		/// was given. TrustedConnected runs a partial, non-initial discovery and reports an abort
		/// through DiscoveryAbortedDuringReconnect.
		/// </summary>
		private async void HiPlatformOnConnectionStateChanged(IHIPlatform platform, BLE.HI.HIPlatformConnectionState state)
		{
            // Specific state changes should not be propagated here in the UI domain. Here we need to do
            // something prior to the generic state change. E.g. first check if the new state is Connected =>
            // do something after which the new state is Ready.

            switch (state)
			{
				case HIPlatformConnectionState.Disconnected:
                    if (hiPlatformConnectionState != HIPlatformConnectionState.Disconnected)
					{
						this.RemoveHIPlatformPropertyListerners();

						if (this.hearingModel.LiveHearingSystem.GetHearingSystemConfiguration() != HearingSystemConfiguration.None)
						{
							this.ApplyHearingInstrumentState(HearingInstrumentState.Paired);
						}
						else
						{
							this.ApplyHearingInstrumentState(HearingInstrumentState.NotUsed);
						}
					}
					break;
				case BLE.HI.HIPlatformConnectionState.NotTrustedConnected:
					if (hiPlatformConnectionState != HIPlatformConnectionState.NotTrustedConnected)
					{
						if (this.trustedBondInformation.HasValue)
						{
							await EstablishTrustedBond(this.hiPlatform, this.trustedBondInformation.Value);
						}
					}
					break;
				case HIPlatformConnectionState.TrustedConnected:
					if (hiPlatformConnectionState != HIPlatformConnectionState.TrustedConnected)
					{
						try
						{
							await DiscoverAndReadHIPlatformCharacteristics(false, false);
						}
						catch (DiscoveryAbortedException e)
						{
							if (this.DiscoveryAbortedDuringReconnect != null) {
								this.DiscoveryAbortedDuringReconnect(e.AbortReason);
							}
						}
					}
					break;
			}

			this.hiPlatformConnectionState = state;
		}

		/// <summary>
		/// Mirrors the platform device's bond state into the model, with any state other than
		/// Bonded counting as Unbonded.
		/// </summary>
		private void HiDeviceOnBondStateChanged(IBLEDevice device)
		{
			if (this.hiPlatform.Device.BondedState == BLEBondState.Bonded) {
				this.hearingInstrument.LLBondState = HILLBondState.Bonded;
			} else {
				this.hearingInstrument.LLBondState = HILLBondState.Unbonded;
			}
		}

		/// <summary>
		/// RSSI arrives as a float and the cast truncates it toward zero, so -61.8 becomes -61.
		/// </summary>
		private void HiDeviceOnRSSIReceived(IBLEDevice device, float rssiValue)
		{
			this.ApplyHearingInstrumentRSSI ((int)rssiValue);
		}

		/// <summary>
		/// Notification handlers from here down copy the notified value into the model, and each
		/// returns early when its property field is null.
		/// </summary>
		private void BatteryLevelOnPropertyChanged(IHIProperty property)
		{
			if (this.batteryLevelProperty == null) {
				return;
			}

            ApplyHearingInstrumentBatteryLevel(this.batteryLevelProperty.GetBatteryLevel());
		}

		private void HIStateOnPropertyChanged(IHIProperty property)
		{
            if (hiStateProperty == null)
            {
                return;
            }

			ApplyHearingInstrumentBatteryChargerState(hiStateProperty.InCharger);
			ApplyHearingInstrumentIsStreamingAudio(hiStateProperty.StreamingAudio);
		}
			
		/// <summary>
		/// Applies availability, then refreshes proximity pairing for streamer programs either
		/// right away or, during discovery, through pendingReadProximityPairingInfo.
		/// ongoingRereadOfAvailablePrograms alternates: a notification with the flag clear starts
		/// one more read and sets the flag, and the next notification clears it without reading.
		/// </summary>
		private async void AvailableProgramsOnPropertyChanged(IHIProperty property)
		{
			if (this.availableProgramsProperty == null) {
				return;
			}

			ApplyProgramIsAvailable(availableProgramsProperty.GetAvailablePrograms());

			if (this.ongoingDiscovery)
			{
				pendingReadProximityPairingInfo = true;
			}
			else
			{
				try
				{
					await ReadProximityPairingInfo(true);
				}
				catch (Exception) {
				}
			}

			// Principal only:
			// Available programs property is updated immediately when changing program name.
			// However, it is updated without name set. When the name has got updated we get another callback from the hardware.
			// We have to re-read available programs property to get updated program names.
			if (!this.ongoingRereadOfAvailablePrograms)
			{
				this.ongoingRereadOfAvailablePrograms = true;
				try
				{
					this.availableProgramsProperty.Read();
				}
				catch (Exception)
				{
				}
			}
			else {
				this.ongoingRereadOfAvailablePrograms = false;
			}
		}
			
		/// <summary>
		/// Ignored while the model is applying a remote fine tuning package. Otherwise it applies
		/// the new index and re-reads gain data, with OngoingProgramChange set until the read
		/// finishes or fails.
		/// </summary>
		private async void CurrentActiveProgramOnPropertyChanged(IHIProperty property)
		{
			if (this.currentActiveProgramProperty == null) {
				return;
			}

            if (this.hearingInstrument.ApplyingRemoteFineTuningPackage)
            {
                return;
            }

			this.hearingInstrument.OngoingProgramChange = true;

			this.ApplyHearingInstrumentSelectedProgramIndex((ProgramIndex) this.currentActiveProgramProperty.GetCurrentActiveProgram());

			try
			{
				if (this.gainDataProperty != null)
				{
					await gainDataProperty.Read();
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				this.hearingInstrument.OngoingProgramChange = false;
			}
		}

		private void MicAttenuationOnPropertyChanged(IHIProperty property)
		{
			if (micAttenuationProperty == null)
            {
                return;
            }

			this.ApplyHearingInstrumentMicrophoneVolume(this.micAttenuationProperty.GetProgramIndex(), micAttenuationProperty.GetMicrophoneAttenuation());
		}

		private void StreamAttenuationOnPropertyChanged(IHIProperty property)
		{
			if (this.streamAttenuationProperty == null)
            {
                return;
            }

			this.ApplyHearingInstrumentDeviceVolume(this.streamAttenuationProperty.GetProgramIndex(), streamAttenuationProperty.GetStreamAttenuation());
		}

		private void StreamStatusOnPropertyChanged(IHIProperty property)
		{
			if (this.streamStatusProperty == null)
            {
                return;
            }

			ApplyHearingInstrumentIsDeviceConnected(streamStatusProperty.IsConnected);
		}

        private void StreamTypeOnPropertyChanged(IHIProperty property)
        {
            if (this.streamTypeProperty == null)
            {
                return;
            }

            this.ApplyHearingInstrumentMixInState(this.streamTypeProperty.StreamType);
        }

		private void GainDataOnPropertyChanged(IHIProperty property)
		{
			if (gainDataProperty == null)
            {
                return;
            }

            // Gain notifications are also ignored during remote fine tuning, in the same way as
            // active program changes.
            if (this.hearingInstrument.ApplyingRemoteFineTuningPackage)
            {
                return;
            }

            this.ApplyHearingInstrumentGainInfo(gainDataProperty.GetGainInfo());
		}

		private async void MelodyOnPropertyChanged(IHIProperty property)
		{
            if (this.melodyProperty == null)
            {
                return;
            }

			byte melody = melodyProperty.GetMelody();
			this.ApplyHearingInstrumentMelody(melody);

			// Apply proximity pairing property automatically when the wireless pairing melody is played
			if (melody == (byte)HearingInstrumentMelody.WirelessPairingSucceeded && !this.ongoingProximityPairingInfoReading)
			{
				// During discovery the read is queued in pendingReadProximityPairingInfo;
				// otherwise only the remote control and BTB entries are read, not the streamer
				// programs.
				if (this.ongoingDiscovery)
				{
					pendingReadProximityPairingInfo = true;
				}
				else
				{
					try
					{
						await ReadProximityPairingInfo(false);
					}
					catch (Exception) {
					}
				}
			}
		}

		private void LedOnPropertyChanged(IHIProperty property)
		{
			if (this.ledProperty == null) {
				return;
			}

			var led = this.ledProperty.GetLed();
			this.ApplyHearingInstrumentLed(led);
		}

        /// <summary>
        /// Records the new programs version, and when it differs from the model's previous value
        /// re-reads all program names, either right away or queued in pendingReadProgramInfo during
        /// discovery. While ProgramNameChanged is running the re-read is skipped, because that
        /// method waits for the version change itself.
        /// </summary>
        private async void AvailableProgramsVersionOnPropertyChanged(IHIProperty property)
        {
			if (availableProgramsVersionProperty == null) {
				return;
			}

            uint availableProgramsVersion = availableProgramsVersionProperty.GetAvailableProgramsVersion();

			bool availableProgamsVersionChanged = this.hearingInstrument.AvailableProgramsVersion != availableProgramsVersion;
            this.ApplyHearingInstrumentAvailableProgramsVersion(availableProgramsVersion);

			if (this.ongoingProgramNameChange)
			{
				return;
			}

            if (availableProgamsVersionChanged)
            {
                if (this.ongoingDiscovery)
                {
                    this.pendingReadProgramInfo = true;
                }
                else
                {
                    try
                    {
                        await this.DiscoverAndReadProgramInfo();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
	}
}
