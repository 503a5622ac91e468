/*
 * A singleton that drives a firmware update of a paired pair of hearing aids and reports its
 * progress as FirmwareUpdateHelperState values. StartFirmwareUpdateFlow must run first: it parses
 * the left and right new and old packages, persists the target versions and subscribes to the SDK
 * manager's PropertyChanged. Upgrade or Rollback then call Apply, which checks and updates the
 * left side before the right. Manager events are turned into states by
 * FirmwareUpdateManager_PropertyChanged, which counts failures and can switch to ErrorRollback.
 * The pending-update flag and target versions live in key-value storage, where
 * FirmwareRecoveryHelper.CheckStatus reads them back after an interrupted update.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SdkManager;
using SdkManager.FirmwareUpdate;
using System.ComponentModel;
using System.Collections.Generic;
using WelriLin;
 
namespace Telriria.Helpers
{
    public class FirmwareUpdateHelper : ObservableObject
    {
        //The lazy initialization ensures that the instance var is instantiated only when necessary
        //and that the creation of the instance itself is guaranteed to be Thread Safe by the CLR implementation (no locks needed)
        private static readonly Lazy<FirmwareUpdateHelper> LazyInstance = new Lazy<FirmwareUpdateHelper>(() => new FirmwareUpdateHelper());

        public static FirmwareUpdateHelper Instance => LazyInstance.Value;

        private FirmwareUpdateHelper()
        {
        }

        /// <summary>
        /// Read on every access rather than cached, so it follows whatever manufacturer the SDK
        /// currently exposes; it yields null when there is no manufacturer.
        /// </summary>
        FirmwareUpdateManager FirmwareUpdateManager => SDKManager.Instance.Manufacturer?.FirmwareUpdateManager;

        IHearingSystem System => SDKManager.Instance.PairedDevice;

        FirmwareUpdateHelperState _State;
        public FirmwareUpdateHelperState State => _State;

        /// <summary>
        /// Raises PropertyChanged for State through SetProperty, then passes the side, message and
        /// error flag to DetailedStateTrigger subscribers. The side defaults to Undefined and the
        /// message to null.
        /// </summary>
        void SetState(FirmwareUpdateHelperState state, HearingAidSide side = HearingAidSide.Undefined, string message = null)
        {
            SetProperty (ref _State, state, nameof(State));
            DetailedStateTrigger?.Invoke(state, new StateDetail(side, message, IsErrorState(state)));
        }

		/// <summary>
		/// Immutable payload of DetailedStateTrigger; IsErrorState is computed once from the state
		/// name when SetState builds it.
		/// </summary>
		public struct StateDetail
		{
			public StateDetail(HearingAidSide side, string message, bool isErrorState)
			{
				Side = side;
				Message = message;
                IsErrorState = isErrorState;
			}

            public bool IsErrorState { get; private set; }

            public HearingAidSide Side { get; private set; }

			public string Message { get; private set; }
		}

        public event Action<FirmwareUpdateHelperState, StateDetail> DetailedStateTrigger;

        bool _HasStarted;
        public bool HasStarted
        {
            get => _HasStarted;
            private set => SetProperty(ref _HasStarted, value);
        }

        /// <summary>
        /// Number of ErrorGenericRetry states counted since the last StartFirmwareUpdateFlow;
        /// compared against MaxFail to decide on ErrorRollback.
        /// </summary>
        public int FailCount { get; private set; }

        /// <summary>
        /// A negative value, which is the default of -1, turns off the switch to ErrorRollback.
        /// </summary>
        public int MaxFail { get; private set; }

        /// <summary>
        /// True while Rollback is applying the old packages; it changes how error states are
        /// handled in FirmwareUpdateManager_PropertyChanged.
        /// </summary>
        bool _IsDowngrading;
        public bool IsDowngrading 
        {
            get => _IsDowngrading;
            private set => SetProperty(ref _IsDowngrading, value);
        }

        public FirmwareUpdatePackageData LeftNewFirmwareUpdateDataPackage { get; private set; }

        public FirmwareUpdatePackageData RightNewFirmwareUpdateDataPackage { get; private set; }

        public FirmwareUpdatePackageData LeftOldFirmwareUpdateDataPackage { get; private set; }

        public FirmwareUpdatePackageData RightOldFirmwareUpdateDataPackage { get; private set; }

		public string LeftNewFirmwareVersion => LeftNewFirmwareUpdateDataPackage?.FirmwareVersion;

		public string RightNewFirmwareVersion => RightNewFirmwareUpdateDataPackage?.FirmwareVersion;

		public string LeftOldFirmwareVersion => LeftOldFirmwareUpdateDataPackage?.FirmwareVersion;

		public string RightOldFirmwareVersion => RightOldFirmwareUpdateDataPackage?.FirmwareVersion;

		/// <summary>
		/// A null argument returns at once and leaves every property as it was. Removing the
		/// handler before adding it means repeated calls leave one subscription, so each manager
		/// event is handled once.
		/// </summary>
		public void StartFirmwareUpdateFlow(RemoteFirmwarePackages remoteFirmwarePackages, int maxFail = -1)
        {
            if (remoteFirmwarePackages == null) return;

            MyStorageManager.SaveRemoteFirmwarePackages(remoteFirmwarePackages);

			FirmwareUpdateManager.PropertyChanged -= FirmwareUpdateManager_PropertyChanged;
			FirmwareUpdateManager.PropertyChanged += FirmwareUpdateManager_PropertyChanged;

			SetState(FirmwareUpdateHelperState.Default, message: "The helper has been reset");
            MaxFail = maxFail;
            FailCount = 0;
            IsDowngrading = false;

            // The null-conditional chain sends null to ParsePackageData when a side or package is
            // absent; Apply then skips any side whose package is null.
            LeftNewFirmwareUpdateDataPackage = FirmwareUpdateManager.ParsePackageData(remoteFirmwarePackages?.Left?.NewFirmware?.PackageData);
            LeftOldFirmwareUpdateDataPackage = FirmwareUpdateManager.ParsePackageData(remoteFirmwarePackages?.Left?.OldFirmware?.PackageData);

            RightNewFirmwareUpdateDataPackage = FirmwareUpdateManager.ParsePackageData(remoteFirmwarePackages?.Right?.NewFirmware?.PackageData);
            RightOldFirmwareUpdateDataPackage = FirmwareUpdateManager.ParsePackageData(remoteFirmwarePackages?.Right?.OldFirmware?.PackageData);

            // Persisted so that a restart of the flow or FirmwareRecoveryHelper can compare the
            // device revision with the intended one.
            LeftOngoingFirmwareUpdateNewVersion = remoteFirmwarePackages?.Left?.NewFirmware?.Version;
            RightOngoingFirmwareUpdateNewVersion = remoteFirmwarePackages?.Right?.NewFirmware?.Version;

            HasStarted = true;
		}

        /// <summary>
        /// IsDowngrading is set before Apply so that error events raised during the update are
        /// already classified as upgrade errors.
        /// </summary>
        public async Task Upgrade()
        {
            IsDowngrading = false;
            await Apply(LeftNewFirmwareUpdateDataPackage, RightNewFirmwareUpdateDataPackage);
        }

        public async Task Rollback()
        {
            IsDowngrading = true;
            await Apply(LeftOldFirmwareUpdateDataPackage, RightOldFirmwareUpdateDataPackage);
		}

        /// <summary>
        /// Returns without any state change if the flow has not started or the SDK reports an
        /// update in progress. On an early return HasStarted, the packages and the pending flag are
        /// kept, so Upgrade or Rollback can be called again.
        /// </summary>
        async Task Apply(FirmwareUpdatePackageData packageDataLeft, FirmwareUpdatePackageData packageDataRight)
        {
            if (!HasStarted)
            {
                var logMessage = "You need to start the firmware update Flow before continuing";
                LoggerExtensions.Log(this, logMessage, "Apply", 139);
                return;
            }
            if (FirmwareUpdateManager.OngoingFirmwareUpdate)
            {
                LoggerExtensions.Log(this, "There already is an ongoing firmware: apply is skipped", "Apply", 146);
                return;
            }

            try
            {
                if (!System.HasLeft && !System.HasRight)
                {
                    SetState(FirmwareUpdateHelperState.ErrorGenericRetry, message:"No HA found");
                    return;
                }

                // Marked pending before any device is touched, so an interruption from here on
                // leaves a trace that CheckStatus can find.
                HasPendingFirmwareUpdate = true;
                IsUnusable = false;

                // The left side is fully checked and updated before the right is looked at; a
                // failure on the left returns before the right side is checked.
                if (System.HasLeft && packageDataLeft != null) 
                {
                    var (needUpdateLeft, reasonLeft) = await NeedsUpdateOnSide(packageDataLeft, HearingAidSide.Left);
                    if(needUpdateLeft == UpdateActionType.CheckFailed)
                    {
                        SetState(FirmwareUpdateHelperState.ErrorGenericRetry, HearingAidSide.Left, reasonLeft);
                        return;
					}
                    else if (needUpdateLeft == UpdateActionType.ErrorDisconnected)
                    {
                        SetState(FirmwareUpdateHelperState.ErrorDisconnected, HearingAidSide.Left, reasonLeft);
                        return;
                    }
                    if (needUpdateLeft == UpdateActionType.Needed)
                    {
                        SideBeingUpdated = HearingAidSide.Left;
                        SetState(FirmwareUpdateHelperState.ApplyingFirmwareLeft, HearingAidSide.Left, "UpdatingFirmware");

						// A false result returns without setting a state here; any error state
						// comes through the PropertyChanged handler that StartFirmwareUpdateFlow
						// subscribed.
						if (!await FirmwareUpdateManager.ApplyFirmwareUpdate(HearingAidSide.Left, packageDataLeft))
						{
                            LoggerExtensions.Log(this, $"Error while Applying left firmware", "Apply", 189);
							return;
						}

						SetState(FirmwareUpdateHelperState.UpdatedFirmwareLeft, HearingAidSide.Left, "FirmwareUpdate");
					}
                }

                if (System.HasRight && packageDataRight != null)
                {
                    var (needUpdateRight, reasonRight) = await NeedsUpdateOnSide(packageDataRight, HearingAidSide.Right);
                    if (needUpdateRight == UpdateActionType.CheckFailed)
                    {
                        SetState(FirmwareUpdateHelperState.ErrorGenericRetry, HearingAidSide.Right, reasonRight);
                        return; // cannot check is the HA needs to be update, Let's not proceed with cleaning it and reset settings
                    }
                    else if (needUpdateRight == UpdateActionType.ErrorDisconnected)
                    {
                        SetState(FirmwareUpdateHelperState.ErrorDisconnected, HearingAidSide.Right, reasonRight);
                        return;
                    }
                    if (needUpdateRight == UpdateActionType.Needed)
                    {
                        SideBeingUpdated = HearingAidSide.Right;
                        SetState(FirmwareUpdateHelperState.ApplyingFirmwareRight, HearingAidSide.Right, "UpdatingFirmware");

						if (!await FirmwareUpdateManager.ApplyFirmwareUpdate(HearingAidSide.Right, packageDataRight))
						{
							LoggerExtensions.Log(this, $"Error while Applying right firmware", "Apply", 223);
							return;
						}

						SetState(FirmwareUpdateHelperState.UpdatedFirmwareRight, HearingAidSide.Right, "FirmwareUpdate");
					}
                }

                // Reached only when neither side failed; both sides may have been NotNeeded, which
                // still counts as completed.
                CleanRFUPackages();

                // Ending the flow clears the persisted pending flag and versions and sets
                // HasStarted to false, so another Apply needs a new StartFirmwareUpdateFlow.
                EndFirmwareUpdateFlow();

                SetState(FirmwareUpdateHelperState.Completed, message:"UpdateCompleted");
            }
            catch (Exception e)
            {
                LoggerExtensions.Log(this, $"Error while applying firmware: \n{e}", "Apply", 236);
                SetState(FirmwareUpdateHelperState.ErrorGenericRetry, message:"Generic Error");
            }
            finally
            {
                // Cleared on every exit path so that later manager events are not tied to a side
                // that is no longer being updated.
                SideBeingUpdated = HearingAidSide.Undefined;
            }
        }

        /// <summary>
        /// Drops only the in-memory parsed packages; the remote packages saved in storage are
        /// handled by EndFirmwareUpdateFlow.
        /// </summary>
        void CleanRFUPackages()
        {
            LeftNewFirmwareUpdateDataPackage = null;
            RightNewFirmwareUpdateDataPackage = null;
            LeftOldFirmwareUpdateDataPackage = null;
            RightOldFirmwareUpdateDataPackage = null;
        }

        /// <summary>
        /// Checks run in order: a missing side needs nothing, an SDK update in progress or a null
        /// package fails the check, and a device in DFU mode always needs the update whatever its
        /// version. Otherwise the stored revision decides: device "1.2" against package "1.3" is
        /// Needed, while an empty or blank revision gives NotNeeded.
        /// </summary>
        public async Task<(UpdateActionType needUpdate, string reason)> NeedsUpdateOnSide(FirmwareUpdatePackageData packageData, HearingAidSide side)
        {
            if (!HasSide(side))
            {
                return (UpdateActionType.NotNeeded, "Missing Side");
            }
            if(FirmwareUpdateManager.OngoingFirmwareUpdate)
			{
				return (UpdateActionType.CheckFailed, "OnGoingFirmwareUpdate");
			}
            if(packageData == null)
            {
				return (UpdateActionType.CheckFailed, "MissingPackageData");
            }

            // The true argument is passed on to the SDK unchanged; the result is matched only
            // against InDFUMode and Disconnected here.
            var hiMode = await FirmwareUpdateManager.GetFirmwareUpdateHIModeAsync(side, true);

            if (hiMode == FirmwareUpdateManagerHIMode.InDFUMode)
            {
                return (UpdateActionType.Needed, hiMode.ToString());
            } else if (hiMode == FirmwareUpdateManagerHIMode.Disconnected)
            {
                return (UpdateActionType.ErrorDisconnected, hiMode.ToString());
            }

            // If hiMode is CheckFailed or NotInDFU, let's check on the version

            var sideVersion = side == HearingAidSide.Left ? System?.Info?.FirmwareRevisionLeft : System?.Info?.FirmwareRevisionRight;

            if (!string.IsNullOrWhiteSpace(sideVersion) && sideVersion != packageData.FirmwareVersion)
            {
                return (UpdateActionType.Needed, "DifferentFirmwareViersion");
            }

			return (UpdateActionType.NotNeeded, "NotNeeded"); ;
        }

        /// <summary>
        /// Undefined or any other side value returns false, which makes NeedsUpdateOnSide answer
        /// NotNeeded.
        /// </summary>
        internal bool HasSide(HearingAidSide side)
        {
            if(side == HearingAidSide.Left)
            {
                return System.HasLeft;
            }
            if(side == HearingAidSide.Right)
            {
                return System.HasRight;
            }
            return false;
        }

        /// <summary>
        /// Set by Apply just before a side is updated; the PropertyChanged handler uses it as the
        /// side reported in state details.
        /// </summary>
        HearingAidSide SideBeingUpdated { get; set; }

        public enum UpdateActionType { CheckFailed, ErrorDisconnected, NotNeeded, Needed }

        /// <summary>
        /// Stored as the text "true" or as null, so any stored value at all reads as true. With no
        /// storage handler the getter reads false and the setter saves nothing.
        /// </summary>
        public bool HasPendingFirmwareUpdate
        {
            get => SDKManager.Instance.KeyValueStorageHandler?.Load("HasPendingFirmwareUpdate") != null;
            private set
            {
                SDKManager.Instance.KeyValueStorageHandler?.Save("HasPendingFirmwareUpdate", value ? "true" : null);
                OnPropertyChanged(nameof(HasPendingFirmwareUpdate));
            }
        }

        /// <summary>
        /// Backed by storage, not a field: every read goes to the key-value handler, and setting
        /// null clears the entry.
        /// </summary>
        public string LeftOngoingFirmwareUpdateNewVersion
        {
            get => SDKManager.Instance.KeyValueStorageHandler?.Load("LeftOngoingFirmwareUpdateNewVersion");
            private set
            {
                SDKManager.Instance.KeyValueStorageHandler?.Save("LeftOngoingFirmwareUpdateNewVersion", value);
                OnPropertyChanged(nameof(LeftOngoingFirmwareUpdateNewVersion));
            }
        }

        public string RightOngoingFirmwareUpdateNewVersion
		{
			get => SDKManager.Instance.KeyValueStorageHandler?.Load("RightOngoingFirmwareUpdateNewVersion");
			private set
			{
				SDKManager.Instance.KeyValueStorageHandler?.Save("RightOngoingFirmwareUpdateNewVersion", value);
				OnPropertyChanged(nameof(RightOngoingFirmwareUpdateNewVersion));
			}
		}

		/// <summary>
		/// Same encoding as HasPendingFirmwareUpdate; Apply clears it at the start of each attempt.
		/// </summary>
		public bool IsUnusable
        {
            get => SDKManager.Instance.KeyValueStorageHandler?.Load("FirmwareUpdateUnusableState") != null;
            private set
            {
                SDKManager.Instance.KeyValueStorageHandler?.Save("FirmwareUpdateUnusableState", value ? "true": null);
                OnPropertyChanged(nameof(IsUnusable));
            }
        }

        /// <summary>
        /// With unusable true the saved remote packages are kept, and IsUnusable stays set after
        /// the flow ends. In both cases the pending flag, the target versions, HasStarted and
        /// IsDowngrading are reset.
        /// </summary>
        public void EndFirmwareUpdateFlow(bool unusable = false)
        {
            IsUnusable = unusable;
            if(!unusable)
            {
                MyStorageManager.SaveRemoteFirmwarePackages(null);
            }
			HasPendingFirmwareUpdate = false;
            LeftOngoingFirmwareUpdateNewVersion = null;
            RightOngoingFirmwareUpdateNewVersion = null;
			HasStarted = false;
            IsDowngrading = false;
		}

        /// <summary>
        /// Each event adds to workingState, which becomes the '|'-joined state message. Only the
        /// idle status and manager state properties map to a state; progress is only logged, and an
        /// unmapped change returns without a state change.
        /// </summary>
        private void FirmwareUpdateManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			LoggerExtensions.Log(this, $"SideBeingUpdated: {SideBeingUpdated.ToString()} - FirmwareUpdateManager property changed: {e.PropertyName}", "FirmwareUpdateManager_PropertyChanged", 419);
			LoggerExtensions.Log(this, $"SideBeingUpdated: {SideBeingUpdated.ToString()} - FirmwareUpdateManager Connection State changed: {FirmwareUpdateManager.ConnectionState}", "FirmwareUpdateManager_PropertyChanged", 421);

			var workingState = new List<string>();
			FirmwareUpdateHelperState? state = null;

            switch (e.PropertyName)
            {
                case nameof(FirmwareUpdateManager.FirmwareUpdateIdleStatus):
                    workingState.Add(FirmwareUpdateManager.FirmwareUpdateIdleStatus.ToString());
				    state = GetStateFromIdleStatus(FirmwareUpdateManager.FirmwareUpdateIdleStatus);
                    break;
                case nameof(FirmwareUpdateManager.FirmwareUpdateManagerState):
                    workingState.Add(FirmwareUpdateManager.FirmwareUpdateManagerState.ToString());
					state = GetStateFromUpdateManagerState(FirmwareUpdateManager.FirmwareUpdateManagerState);
                	break;
                case nameof(FirmwareUpdateManager.FirmwareUpdateProgress):
                    workingState.Add(FirmwareUpdateManager.FirmwareUpdateProgress.Phase.ToString());
					LoggerExtensions.Log(this, $"SideBeingUpdated: {SideBeingUpdated.ToString()} - FirmwareUpdateProgressPhase: ${FirmwareUpdateManager.FirmwareUpdateProgress.Phase}", "FirmwareUpdateManager_PropertyChanged", 438);
					break;
                default:
                    break;
            }

            if (state == null) return;

            var s = state.Value;

            // During a rollback, an error other than Bluetooth off or disconnect ends the flow
            // with the unusable mark set and sets no state. Those two errors fall through and are
            // reported like any other state.
            if(IsDowngrading && IsErrorState(s) && !s.In(FirmwareUpdateHelperState.ErrorBluetoothOff, FirmwareUpdateHelperState.ErrorDisconnected))
            {
                EndFirmwareUpdateFlow(true);
                return;
            }

			if (s == FirmwareUpdateHelperState.ErrorGenericRetry)
            {
                // Only ErrorGenericRetry adds to the count; other error states leave FailCount
                // unchanged.
                FailCount++;
				workingState.Add($"failCount:{FailCount}");
			}

            // With MaxFail 3, the third ErrorGenericRetry makes FailCount 3 and the message reads
            // e.g. "ErrorTransferringFirmwareData|failCount:3|ErrorRollback". FailCount is only
            // reset by StartFirmwareUpdateFlow, so every later mapped state during an upgrade is
            // also reported as ErrorRollback.
            if(!IsDowngrading && MaxFail >= 0 && FailCount >= MaxFail)
            {
                workingState.Add(FirmwareUpdateHelperState.ErrorRollback.ToString());
                var messageRollback = string.Join('|', workingState);
				SetState(FirmwareUpdateHelperState.ErrorRollback, SideBeingUpdated, messageRollback);
                return;
			}

            workingState.Add(s.ToString());
			var message = string.Join('|', workingState);
			SetState(s, SideBeingUpdated, message);
        }

		/// <summary>
		/// Only UpdatingFirmware yields a state; every other manager state returns null and is
		/// ignored by the caller. A side other than Right, including Undefined, is reported as the
		/// left side.
		/// </summary>
		private FirmwareUpdateHelperState? GetStateFromUpdateManagerState(FirmwareUpdateManagerState state)
		{
			LoggerExtensions.Log(this, $"FirmwareUpdateManagerState: {state}", "GetStateFromUpdateManagerState", 483);
			FirmwareUpdateHelperState? s = null;

			switch (state)
			{
				case FirmwareUpdateManagerState.UpdatingFirmware:
                    s = SideBeingUpdated == HearingAidSide.Right ? FirmwareUpdateHelperState.ApplyingFirmwareRight : FirmwareUpdateHelperState.ApplyingFirmwareLeft;
                    break;
				case FirmwareUpdateManagerState.Completed:
					break;
				case FirmwareUpdateManagerState.Failed:
					break;
				case FirmwareUpdateManagerState.Cancelled:
					break;
				case FirmwareUpdateManagerState.Idle:
					break;
			}

			return s;
		}

		/// <summary>
		/// Maps SDK idle statuses onto helper states: connection-level problems become their own
		/// errors, transfer and device errors become ErrorGenericRetry, and a failed validation
		/// asks for a reboot. Idle, LoadedFailed, cancellation and any status not listed return
		/// null.
		/// </summary>
		private FirmwareUpdateHelperState? GetStateFromIdleStatus(FirmwareUpdateManagerFirmwareUpdateIdleStatus status)
		{
			LoggerExtensions.Log(this, $"FirmwareUpdateManagerFirmwareUpdateIdleStatus: {status}", "GetStateFromIdleStatus", 523);
			FirmwareUpdateHelperState? s = null;

			switch (status)
			{
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.BluetoothTurnedOff:
					s = FirmwareUpdateHelperState.ErrorBluetoothOff;
					break;
                case FirmwareUpdateManagerFirmwareUpdateIdleStatus.Disconnected:
					s = FirmwareUpdateHelperState.ErrorDisconnected;
                    break;
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorDeviceIsBusy:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorEnteringDFUMode:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorDownloadingFirmwareData:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorConnectingToHearingAid:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorTransferringFirmwareData:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorCalculatingChecksum:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.CheckCancellationSendingFirmwareToDFUDevice:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.DataNotSupported:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.NotEnoughMemoryToTransferData:
					s = FirmwareUpdateHelperState.ErrorGenericRetry;
					break;
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ValidateFailed:
					s = FirmwareUpdateHelperState.ErrorReboot;
					break;
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorDisconnected:
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.DeviceDisconnecting:
					s = FirmwareUpdateHelperState.ErrorRollback;
					break;
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.Idle:
					break;
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.LoadedFailed:
					break;
				case FirmwareUpdateManagerFirmwareUpdateIdleStatus.FirmwareUpdateCancelled:
					break;
			}

			return s;
		}

		/// <summary>
		/// Classifies by enum member name, so ErrorRollback or ErrorBluetoothOff count as errors
		/// while Completed does not; the comparison ignores case under the invariant culture.
		/// </summary>
		private bool IsErrorState(FirmwareUpdateHelperState state)
        {
            return state.ToString().StartsWith("error", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
