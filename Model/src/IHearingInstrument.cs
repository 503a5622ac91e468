namespace Model
{
    using BLE.HI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// State of one hearing instrument. Property changes are reported through
    /// INotifyPropertyChanged.
    /// </summary>
    public interface IHearingInstrument : INotifyPropertyChanged
    {
        event ProgramChangeInitiated ProgramChangeInitiated;
        event ProgramChangeCompleted ProgramChangeCompleted;
        event ConnectionProgressChanged ConnectionProgressChanged;
        event BatteryLowMelodyPlayed BatteryLowMelodyPlayed;
        event EventHandler<RSSIUpdatedEventArgs> RSSIUpdated;
        /// <summary>
        /// These event properties let the fitting software answer requests that the matching Async
        /// methods below raise.
        /// </summary>
        event GetAllGainDataArrayAsync OnGetAllGainDataArrayAsync;
        event GetADLInfoAsync OnGetADLInfoAsync;
        event GetChallengeResponseAsync OnGetChallengeResponseAsync;
        event GetDeviceHistoryRecordAsync OnGetDeviceHistoryRecordAsync;
        event ApplyRemoteFineTuningPackageAsync OnApplyRemoteFineTuningPackageAsync;

        string UUID { get; }
        HearingInstrumentSide Side { get; }
        HearingInstrumentState State { get; }
        bool IsInUse { get; }
        double ConnectingProgress { get; }
        RSSIInfo RSSI { get; }
        HearingInstrumentInfo Info { get; }
        /// <summary>
        /// Held as a byte, so the level always lies between 0 and 255.
        /// </summary>
        byte BatteryLevel { get; }
        bool IsBatteryLevelLow { get; }

        bool BatteryChargingSupported { get; }
        HIBatteryChargerState BatteryChargerState { get; }

        HILLBondState LLBondState { get; }

        /// <summary>
        /// AllPrograms is the full list. The lists below are filtered views of it, and one program
        /// can appear in several of them.
        /// </summary>
        IReadOnlyList<IProgram> AllPrograms { get; }

        IReadOnlyList<IProgram> ManualPrograms { get; }

        IReadOnlyList<IProgram> StreamingPrograms { get; }

        IReadOnlyList<IProgram> AutoPrograms { get; }

        IReadOnlyList<IProgram> StdFeaturesPrograms { get; }

        IReadOnlyList<IProgram> FittedPrograms { get; }

        /// <summary>
        /// Counts only fitted manual programs and is capped at 255 by its byte type.
        /// </summary>
        byte NbOfFittedManualPrograms { get; }

        bool HasAutoDAIManualProgram { get; }

        IReadOnlyList<IProgram> FittedAutoPrograms { get; }

        IReadOnlyList<IProgram> AvailablePrograms { get; }

        /// <summary>
        /// Looks a program up by ProgramIndex, not by position in a list. ProgramIndex has a gap at
        /// NotUsed (4), so index and position can differ.
        /// </summary>
        IProgram GetProgramForIndex(ProgramIndex programIndex);
        IProgram GetSelectedProgram();

        bool IsSelectedProgramAtFittedValues();
        /// <summary>
        /// By default a melody plays when the reset happens. Pass false to reset silently.
        /// </summary>
        void ResetSelectedProgramToFittedValues(bool playMelody = true);

        uint[] GetNativeEnvironmentIdsArray();
        byte[] GetAllStdFeaturesArray();

        /// <summary>
        /// Writable. OngoingProgramChange reports when a change is still in progress.
        /// </summary>
        ProgramIndex SelectedProgramIndex { get; set; }

        bool OngoingProgramChange { get; }

        uint AvailableProgramsVersion { get; }

        /// <summary>
        /// ulong identifier of the last fitting. It is settable so it can be restored.
        /// </summary>
        ulong LastFittedId { get; set; }

        Volume DefaultMicrophoneVolume { get; }

        Volume DefaultDeviceVolume { get; }

        /// <summary>
        /// DefaultMicrophoneVolume and DefaultDeviceVolume are read-only references. The current
        /// volumes can be set.
        /// </summary>
        Volume MicrophoneVolume { get; set; }

        Volume DeviceVolume { get; set; }

        bool HasDevice { get; }

        bool IsDeviceConnected { get; }

        bool MixInSupported { get; }

        HIMixInState MixInState { get; }

        bool IsStreamingAudio { get; }

        /// <summary>
        /// Determines whether the remote control is paired.
        /// </summary>
        /// <returns><c>true</c> if this instance is remote control paired; otherwise, <c>false</c>.</returns>
        bool IsRemoteControlPaired { get; }

        /// <summary>
        /// Determines whether the bt device is paired
        /// </summary>
        /// <returns><c>true</c> if this instance is the bt device paired; otherwise, <c>false</c>.</returns>
        bool IsBTBPaired { get; }

        bool SatisfyActivated { get; }

        ushort SatisfyProgress { get; }

        bool OngoingSatisfy { get; }

        bool GainInfoEnabled { get; }

        GainInfo GainInfo { set; get; }

        HearingInstrumentMelody Melody { get; set; }

        HearingInstrumentLed Led { get; set; }

        /// <summary>
        /// IsRFTEnabled covers remote fine-tuning. IsRFUEnabled is a separate flag.
        /// </summary>
        bool IsRFTEnabled { get; }

        bool IsRFUEnabled { get; }

        /// <summary>
        /// Like the program reset, this plays a melody unless playMelody is false.
        /// </summary>
        void SetGainInfo(GainInfo gainInfoParam, bool playMelody = true);
        Task<byte[]> GetAllGainDataArrayAsync();

        /// <summary>
        /// Asynchronously requests ADLInfo structure from fitting software
        /// </summary>
        /// <returns>ADLInfo</returns>
        Task<ADLInfo> GetADLInfoAsync();

        /// <summary>
        /// Asynchronously requests challenge response from fitting software
        /// </summary>
        /// <param name="challenge"></param>
        /// <returns>The challenge response</returns>
        Task<byte[]> GetChallengeResponseAsync(byte[] challenge);

        /// <summary>
        ///  Asynchronously requests device history record from fitting software
        /// </summary>
        /// <param name="challenge"></param>
        /// <returns>Unencrypted device history record</returns>
        Task<byte[]> GetDeviceHistoryRecordAsync(byte[] challenge);

        /// <summary>
        /// Remote fine tuning synchronous stuff
        /// </summary>
        bool GettingDeviceHistoryRecord { get; }

        /// <summary>
        /// Asynchronously applies a RFT package using ApplyRemoteFineTunigrPackageAsync event handler
        /// </summary>
        /// <param name="rftInitialAuthenticationPackage">The RFT package</param>
        /// <param name="progressObserver">Progress observer to report progress</param>
        /// <param name="token">Token to cancel the operation</param>
        Task ApplyRemoteFineTuningPackageAsync(byte[] rftInitialAuthenticationPackage, byte[] encryptedFittingBlock, IProgress<double> progressObserver = null, CancellationToken? token = null);

        /// <summary>
        /// Remote fine tuning synchronous stuff
        /// </summary>
        bool ApplyingRemoteFineTuningPackage { get; }

        /// <summary>
        /// Last known location.
        /// </summary>
        Place LastKnownLocation { get; set; }

        /// <summary>
        /// Writable flag that the code doing the updates sets around a group of updates.
        /// </summary>
        bool IsBatchUpdating { get; set; }
    }
}
