/*
 * Declares the connection manager's contract. It covers discovery with its state, idle status,
 * progress and change events, suspending and triggering discovery, the trusted bond workflow,
 * disconnect and reset, and app lifecycle callbacks. It also looks up the platform binding for a
 * given hearing instrument, and it extends IManager.
 */
using Common;
using BLE;
using BLE.HI;
using CyveZo.XPlatform.CloudCommonData;

using System;
using System.Threading.Tasks;

namespace Model
{
    public interface IConnectionManager : IManager
    {
        event DiscoverStateChanged DiscoverStateChanged;
        event DiscoverProgressChanged DiscoverProgressChanged;
        event TrustedBondPhaseChanged TrustedBondPhaseChanged;
        event TrustedBondRequired TrustedBondRequired;

        ConnectionManagerDiscoverState DiscoverState { get; }
        ConnectionManagerDiscoverIdleStatus DiscoverIdleStatus { get; }
        double DiscoverProgress { get; }
        HearingSystemDescriptor HearingSystemDescriptor { get; }
        ConnectionManagerTrustedBondPhase TrustedBondPhase { get; }

        bool AnyHearingInstrumentsPairedAtOSLevel();
        bool DiscoverySuspended();
        void SuspendDiscovery();
        void ResumeDiscovery();
        Task Reset(bool descriptorState, bool discoverState);
        void StartPoll();
        /// <summary>
        /// The retry flag defaults to false, and both seeded device ids are optional and default to
        /// null.
        /// </summary>
        void TriggerDiscoveryAttempt(bool retryIfNoPairedHIsFound = false, Guid? seededDeviceIdLeft = null, Guid? seededDeviceIdRight = null);
        bool OngoingDiscovery();
        Task DisconnectAsync();
        IHIPlatformBinding GetHIPlatformBindingForHI(IHearingInstrument hearingInstrument);

        Task InitiateTrustedBondUsingBootAsync();
        Task InitiateTrustedBondUsingPasscodeAsync(string passcode);
        void AbortTrustedBond();
        void ClearTrustedBondInformation();
        /// <summary>
        /// Returns a nullable value, so callers must handle the case of no information for the
        /// given id.
        /// </summary>
        TrustedBondInformation? GetTrustedBondInformation(Guid uuid);

        bool AppIsActive { get; }

        void OnStart();
        void OnSleep();
        void OnResume();
        void OnActivate();
    }
}
