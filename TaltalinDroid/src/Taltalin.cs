/*
 * Static entry point that starts and stops the Android side of the library. Init creates the
 * Bootstrapper and runs its Initialize, guarded by a flag so repeat calls do nothing. TearDown
 * runs only after Init. It disconnects the last read-out hearing system if there is one and
 * removes every handler from the sound, program, information and connection managers fetched
 * through the core Taltalin accessors. It then tears down the bootstrapper, forces a garbage
 * collection and clears the flag so Init can run again.
 */
using Taltalin.Core.Common;
using Taltalin.Core.Configuration;
using Taltalin.Core.Connection;
using Taltalin.Core.Devices;
using Taltalin.Core.Program;
using Taltalin.Core.Sound;
using Taltalin.Droid.Bootstrapper;
using Taltalin.Core;
using System;

namespace Taltalin.Droid
{
    /// <summary>
    /// Class which provides support for initialization and teardown operations for MELLATRA.
    /// </summary>
    public static class Taltalin
    {
        private static Bootstrapper.Bootstrapper _bootstrapper;
        /// <summary>
        /// Set only after Initialize returns, so if Initialize throws, the flag stays false and a
        /// later Init builds a new bootstrapper.
        /// </summary>
        private static bool _isInitialized;

        /// <summary>
        /// Initializes the MELLATRA
        /// </summary>
        public static void Init()
        {
            if (_isInitialized)
            {
                return;
            }
            else
            {
                _bootstrapper = new Bootstrapper.Bootstrapper();
                _bootstrapper.Initialize();
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Disconnects the last read-out hearing system. This method frees up all resources and unregisters all registered event handlers.
        /// </summary>
        public static void TearDown()
        {
            if (!_isInitialized)
            {
                return;
            }

            // The disconnect happens before UnregisterEverything, so connection-status handlers
            // are still attached while it runs.
            var connectionFacade = global::Taltalin.Core.Common.Taltalin.GetConnectionFacade() as TelririaConnectionFacade;
            var lastReadoutHearingSystem = (global::Taltalin.Core.Common.Taltalin.GetHearingSystemInformationManager() as HearingSystemInformationManager).GetLastReadoutHearingSystem();

            // The returned wrapper's bool conversion decides whether a hearing system was read
            // out; only then is its Object passed to Disconnect.
            if ((bool)lastReadoutHearingSystem)
            {
                connectionFacade.Disconnect(lastReadoutHearingSystem.Object);
            }

            UnregisterEverything();
            _bootstrapper?.TearDown();

            GC.Collect();
            // Cleared last, so a TearDown that throws partway leaves the flag set and can be
            // called again.
            _isInitialized = false;
        }

        private static void UnregisterEverything()
        {
            UnregisterSoundManager();
            UnregisterProgramManager();
            UnregisterInformationManager();
            UnregisterConnectionFacade();
        }

        /// <summary>
        /// Removes every subscriber from each of the sound manager's seven change events, so no
        /// handler outlives the teardown.
        /// </summary>
        private static void UnregisterSoundManager()
        {
            var soundManager = global::Taltalin.Core.Common.Taltalin.GetSoundManager();
            soundManager.UnregisterAllVolumeChanged();
            soundManager.UnregisterAllTinnitusMaskerVolumeChanged();
            soundManager.UnregisterAllSpatialConfigurationChanged();
            soundManager.UnregisterAllAdaptiveStreamingVolumeStatusChanged();
            soundManager.UnregisterAllSoundControlValueChanged();
            soundManager.UnregisterAllStreamingSourceStatusChanged();
            soundManager.UnregisterAllStreamingVolumeChanged();
        }

        private static void UnregisterProgramManager()
        {
            var programManager = global::Taltalin.Core.Common.Taltalin.GetProgramManager() as ProgramManager;
            // The cast to ProgramManager gives access to UnregisterAllSelectedProgramChanged.
            programManager.UnregisterAllSelectedProgramChanged();
        }

        private static void UnregisterInformationManager()
        {
            var informationManager = global::Taltalin.Core.Common.Taltalin.GetHearingSystemInformationManager() as HearingSystemInformationManager;
            // Battery, FitBit data and reading-status subscribers are all removed from the
            // information manager.
            informationManager.UnregisterAllForBatteryStatusChanged();
            informationManager.UnregisterAllForFitBitData();
            informationManager.UnregisterAllReadingStatusChanged();
        }

        private static void UnregisterConnectionFacade()
        {
            var connectionFacade = global::Taltalin.Core.Common.Taltalin.GetConnectionFacade() as TelririaConnectionFacade;
            connectionFacade.UnregisterAllConnectionStatusChanged();
        }
    }
}
