namespace Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Interface for the HearingSystem class.
    /// </summary>
    public interface IHearingSystem : INotifyPropertyChanged
    {
        /// <summary>
        /// Event for HearingSystemConfigurationChanged.
        /// </summary>
        event HearingSystemConfigurationChanged HearingSystemConfigurationChanged;

        /// <summary>
        /// Event for HearingSystemFittingChanged.
        /// </summary>
        event HearingSystemFittingChanged HearingSystemFittingChanged;

        /// <summary>
        /// Holds every instrument in the system. HILeft and HIRight give direct access by side.
        /// </summary>
        IReadOnlyList<IHearingInstrument> HearingInstruments { get; }

        /// <summary>
        /// Either side can be absent in a single-sided system, so callers must not assume both are
        /// present.
        /// </summary>
        IHearingInstrument HILeft { get; }

        IHearingInstrument HIRight { get; }

        /// <summary>
        /// Forgets the hearing system configuration.
        /// </summary>
        void ForgetHearingSystemConfiguration();

        /// <summary>
        /// Returns the hearing system configuration.
        /// </summary>
        /// <returns>The hearing system configuration.</returns>
        HearingSystemConfiguration GetHearingSystemConfiguration();

        /// <summary>
        /// Looks an instrument up by side. GetHearingInstrumentWithHIID does the same by raw HIID
        /// bytes.
        /// </summary>
        IHearingInstrument GetHearingInstrumentForSide(HearingInstrumentSide side);
        IHearingInstrument GetHearingInstrumentWithHIID(Byte[] hiid);

        /// <summary>
        /// Checks if any paired hearing instruments is available.
        /// </summary>
        /// <returns>True if any paired hearing instrument is available to connection, false otherwise.</returns>
        bool AnyPairedHearingInstruments();

        /// <summary>
        /// Checks if any hearing instrument is connecting.
        /// </summary>
        /// <returns>True if a hearing instrument is connecting, false otherwise.</returns>
        bool AnyConnectingHearingInstruments();

        /// <summary>
        /// Checls if any hearing instrument is connected.
        /// </summary>
        /// <returns>True if a hearing instrument is connected, false otherwise.</returns>
        bool AnyConnectedHearingInstruments();

        /// <summary>
        /// Checks if hearing instrument are charging
        /// </summary>
        /// <returns>True if a hearing instrument is charging, false otherwise.</returns>
        bool IsHIsCharging();

        /// <summary>
        /// Returns true if the hearing system is connected.
        /// </summary>
        /// <returns>True if the hearing system is connected.</returns>
        bool HearingSystemFullyConnected();

        /// <summary>
        /// Returns the hearing instrument that is paired.
        /// </summary>
        /// <returns>The paired hearing instrument.</returns>
        IHearingInstrument GetPairedHearingInstrument();
        /// <summary>
        /// The list form of GetPairedHearingInstrument. Use it when both sides may be paired and
        /// each one matters.
        /// </summary>
        IReadOnlyList<IHearingInstrument> GetPairedHearingInstruments();

        /// <summary>
        /// Returns the hearing instrument that is connected.
        /// </summary>
        /// <returns>The connected hearing instrument.</returns>
        IHearingInstrument GetConnectedHearingInstrument();
        /// <summary>
        /// The list form of GetConnectedHearingInstrument. It can be empty when nothing is
        /// connected.
        /// </summary>
        IReadOnlyList<IHearingInstrument> GetConnectedHearingInstruments();

        /// <summary>
        /// Returns the hearing instrument with the best avaialble state.
        /// </summary>
        /// <returns>The hearing instrument.</returns>
        IHearingInstrument GetHearingInstrumentWithBestAvailableState();

        /// <summary>
        /// Returns the hearing system battery setup.
        /// </summary>
        /// <returns>The hearing system battery setup.</returns>
        HearingSystemBatterySetup GetHearingSystemBatterySetup();

        /// <summary>
        /// Returns true if any of the devices is connected.
        /// </summary>
        /// <returns>True if any device is connected, false otherwise.</returns>
        bool AnyConnectedDevices();

        /// <summary>
        /// Returns true if there are any connectivitiy issues.
        /// </summary>
        /// <returns>True if there are any connectivity issues, false otherwise.</returns>
        bool AnyConnectivityIssues();

        /// <summary>
        /// Returns true if any battery is empty.
        /// </summary>
        /// <returns>True if any battery is empty, false otherwise.</returns>
        bool AnyEmptyBatteries();

        /// <summary>
        /// Returns true if any battery is low.
        /// </summary>
        /// <returns>True if any battery is low, false otherwise.</returns>
        bool AnyLowBatteries();

        /// <summary>
        /// Sets the selected program.
        /// </summary>
        /// <param name="programIndex">The program index.</param>
        /// <param name="forceProgramChange">True to allow program change, false otherwise.</param>
        void SetSelectedProgramIndex(ProgramIndex programIndex, bool forceProgramChange = false);

        /// <summary>
        /// Sets the program name.
        /// </summary>
        /// <param name="name">The program name.</param>
        /// <param name="programIndex">The program index.</param>
        void SetProgramName(String name, ProgramIndex programIndex);

        /// <summary>
        /// Returns true if the gain info is misaligned.
        /// </summary>
        /// <returns>True if the gain info is misaligned, false otherwise.</returns>
        bool IsGainInfoMisaligned();

        /// <summary>
        /// Aligns gain info.
        /// </summary>
        void AlignGainInfo();

        /// <summary>
        /// Plays the melody.
        /// </summary>
        /// <param name="melody">The melody.</param>
        /// <param name="limitToOneSide">True if the melody should be played on one side only.</param>
        void PlayMelody(HearingInstrumentMelody melody, Boolean limitToOneSide);

        /// <summary>
        /// Returns true if the feature is enabled for any StandardFeatures programs
        /// </summary>
        /// <returns>True if the feature is enabled for any StandardFeatures programs</returns>
        bool AnyEnabledFeaturesForStdFeaturesPrograms();

        /// <summary>
        /// Returns true if the feature is enabled for any SoundEnhancer features for StandardFeatures programs
        /// </summary>
        /// <returns>True if the feature is enabled for any SoundEnhancer features for StandardFeatures programs</returns>
        bool AnyEnabledSoundEnhancerFeaturesForStdFeaturesPrograms();

        /// <summary>
        /// Returns true if the feature is enabled for all SoundEnhancer features for StandardFeatures programs
        /// </summary>
        /// <returns>True if the feature is enabled for all SoundEnhancer features for StandardFeatures programs</returns>
        bool AnyEnabledHighLevelSoundEnhancerFeaturesForStdFeaturesPrograms();

        /// <summary>
        /// Returns true if the feature is enabled for ay TinnitusManager features for StandardFeatures programs
        /// </summary>
        /// <returns>True if the feature is enabled for any TinnitusManager features for StandardFeatures programs</returns>
        bool AnyEnabledTinnitusManagerFeaturesForStdFeaturesPrograms();

        /// <summary>
        /// Returns true if the feature is enabled for all TinnitusManager features for StandardFeatures programs
        /// </summary>
        /// <returns>True if the feature is enabled for all TinnitusManager features for StandardFeatures programs</returns>
        bool AnyEnabledHighLevelTinnitusManagerFeaturesForStdFeaturesPrograms();

        /// <summary>
        /// Returns true if the named feature is enabled for any StandardFeatures programs
        /// </summary>
        /// <returns>True if the named feature is enabled for any StandardFeatures programs</returns>
        bool IsFeatureEnabledForAnyStdFeaturesPrograms(String featureName);
    }
}
