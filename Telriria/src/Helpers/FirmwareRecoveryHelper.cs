using System;
using System.Threading.Tasks;
using SdkManager;
using SdkManager.FirmwareUpdate;

namespace Telriria.Helpers
{
    /// <summary>
    /// After an interrupted update, works out whether the paired devices ended up updated, partly
    /// updated or outdated, using what FirmwareUpdateHelper kept in storage.
    /// </summary>
    public class FirmwareRecoveryHelper : ObservableObject
    {
        //The lazy initialization ensures that the instance var is instantiated only when necessary
        //and that the creation of the instance itself is guaranteed to be Thread Safe by the CLR implementation (no locks needed)
        private static Lazy<FirmwareRecoveryHelper> LazyInstance = new Lazy<FirmwareRecoveryHelper>(() => new FirmwareRecoveryHelper() );

        public static FirmwareRecoveryHelper Instance => LazyInstance.Value;

        FirmwareRecoveryHelper()
        { }

        FirmwareUpdateManager FirmwareUpdateManager => SDKManager.Instance.Manufacturer?.FirmwareUpdateManager;

        IHearingSystem System => SDKManager.Instance.PairedDevice;

        public bool WasInDfu { get; private set; }

        FirmwareRecoveryHelperState _State;
		public FirmwareRecoveryHelperState State
        {
			get => _State;
			private set => SetProperty(ref _State, value);
		}

        /// <summary>
        /// Returns without a final state when no check matches, so State can stay Checking.
        /// </summary>
        public async Task CheckStatus()
		{
			State = FirmwareRecoveryHelperState.Checking;

            if (!System.HasLeft && !System.HasRight)
			{
				State = FirmwareRecoveryHelperState.StatusCheckFailed;
				return; // cannot check is the HA needs to be update, Let's not proceed with cleaning it and reset settings
			}

            if(!FirmwareUpdateHelper.Instance.HasPendingFirmwareUpdate)
            {
                LoggerExtensions.Log(this, $"There is no pending firmware update", "CheckStatus", 50);
				State = FirmwareRecoveryHelperState.StatusCheckFailed;
				return; // cannot check is the HA needs to be update, Let's not proceed with cleaning it and reset settings
			}
            

            // Sides that aren't paired keep CheckFailed, so they can never count as disconnected
            // or in DFU.
            FirmwareUpdateManagerHIMode hiModeLeft = FirmwareUpdateManagerHIMode.CheckFailed; 
            FirmwareUpdateManagerHIMode hiModeRight =FirmwareUpdateManagerHIMode.CheckFailed;

            if (System.HasLeft)
            {
                hiModeLeft = await FirmwareUpdateManager.GetFirmwareUpdateHIModeAsync(HearingAidSide.Left, true);
            }
            if(System.HasRight)
            {
                hiModeRight = await FirmwareUpdateManager.GetFirmwareUpdateHIModeAsync(HearingAidSide.Right, true);
            }

            if(hiModeLeft == FirmwareUpdateManagerHIMode.Disconnected || hiModeRight == FirmwareUpdateManagerHIMode.Disconnected)
            {
				State = FirmwareRecoveryHelperState.StatusCheckFailed;
				return; // cannot check is the HA needs to be update, Let's not proceed with cleaning it and reset settings
			}

            var hiModeInDFU = hiModeLeft == FirmwareUpdateManagerHIMode.InDFUMode || hiModeRight == FirmwareUpdateManagerHIMode.InDFUMode; 

			if (hiModeInDFU) // Retry
            {
                // The first DFU sighting asks for a fresh status check. A second one in a row asks
                // for the update to be retried. WasInDfu lives only in memory and resets when the
                // app restarts.
                if(WasInDfu)
                {
					State = FirmwareRecoveryHelperState.FirmwareUpdateRetry;
				}
                else
                {
                    WasInDfu = true;
                    State = FirmwareRecoveryHelperState.StatusCheckRetry;
				}
                return;
            }

            // Runs before the full-update check. Differing left and right revisions end the flow
            // as partial, even when one side equals its target.
            if (IsSystemPartiallyUpdated()) // at least one side with the new version
            {
                EndFirmwareUpdateFlow(false);
                State = FirmwareRecoveryHelperState.FirmwarePartiallyUpdated;
				return;
            }
			
            if (IsSystemFullyUpdated()) // both side with the new version
            {
                EndFirmwareUpdateFlow(false);
                State = FirmwareRecoveryHelperState.FirmwareUpdated;
                return;
            }
            
            if(IsSystemFullyOutdated())
            {
                EndFirmwareUpdateFlow(false);
                State = FirmwareRecoveryHelperState.FirmwareUpdateFailed;
			}
		}

		/// <summary>
		/// The argument is ignored. The helper flow always ends without the unusable marker.
		/// </summary>
		private void EndFirmwareUpdateFlow(bool unusable) 
        {
            FirmwareUpdateHelper.Instance.EndFirmwareUpdateFlow(false);
            WasInDfu = false;
		}

        private bool IsSystemFullyUpdated()
		{
			var sideVersionLeft = System.Info.FirmwareRevisionLeft;
			var sideVersionRight = System.Info.FirmwareRevisionRight;

			var newVersionLeft = FirmwareUpdateHelper.Instance.LeftOngoingFirmwareUpdateNewVersion;
			var newVersionRight = FirmwareUpdateHelper.Instance.RightOngoingFirmwareUpdateNewVersion;

			var isLeftUpdated = !System.HasLeft || string.IsNullOrWhiteSpace(newVersionLeft) || (sideVersionLeft == newVersionLeft);
			var isRightUpdated = !System.HasRight || string.IsNullOrWhiteSpace(newVersionRight) || (sideVersionRight == newVersionRight);

			return isLeftUpdated && isRightUpdated;
		}

		/// <summary>
		/// The values compared are the stored new versions. A side counts as outdated whenever its
		/// revision differs from that target.
		/// </summary>
		private bool IsSystemFullyOutdated()
		{
			var sideVersionLeft = System.Info.FirmwareRevisionLeft;
			var sideVersionRight = System.Info.FirmwareRevisionRight;

			var oldVersionLeft = FirmwareUpdateHelper.Instance.LeftOngoingFirmwareUpdateNewVersion;
			var oldVersionRight = FirmwareUpdateHelper.Instance.RightOngoingFirmwareUpdateNewVersion;

			var isLeftOutdated = !System.HasLeft || (sideVersionLeft != oldVersionLeft);
			var isRightOutdated = !System.HasRight || (sideVersionRight != oldVersionRight);

			return isLeftOutdated && isRightOutdated;
		}

		private bool IsSystemPartiallyUpdated()
        {
			// Only a system with both sides paired can be judged partially
			// updated. Any other system returns false.
			if (!System.HasLeft || !System.HasRight) return false;

			var sideVersionLeft = System.Info.FirmwareRevisionLeft;
			var sideVersionRight = System.Info.FirmwareRevisionRight;
			return sideVersionLeft != sideVersionRight;
        }
	}
}
