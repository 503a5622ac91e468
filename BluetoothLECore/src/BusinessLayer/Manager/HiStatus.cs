/*
 * Answers read-only questions about the hearing aids: the current program, zoom, sound balance,
 * mute states, streaming source and cross volume. On each read it chooses between two sources.
 * Every property first checks the configured app mode. In Mono mode it fetches the latest per-ear
 * active program info and picks the entry for the configured paired side. In other modes it reads
 * stored configuration or the program the program manager returns. No state is kept between reads
 * and no call order is needed, but CurrentSoundBalanceValue and CrosVcValue reuse CurrentProgram,
 * which repeats the mode and side checks.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.DBManager;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    /// <summary>
    /// Reports the wearer's hearing-aid state. In Mono app mode values come from the latest active
    /// program info per ear; otherwise most come from stored configuration or the current program.
    /// </summary>
    public class HiStatus : IHiStatus
    {
        #region Private Fields

        /// <summary>
        /// Supplies app mode, paired side, and the stored program and mute state used outside Mono
        /// mode.
        /// </summary>
        private readonly IFoundationConfigurationManager _foundationConfigurationManager;
        /// <summary>
        /// Source of the per-ear live data; it is queried afresh on every Mono-mode property read
        /// and its result is never stored in this class.
        /// </summary>
        private readonly IActiveProgramInfoManager _activeProgramInfoManager;
        /// <summary>
        /// Maps a program id to a Program; used by CurrentProgram and, through it, by the sound
        /// balance and cross volume properties when they do not use live data.
        /// </summary>
        private readonly IProgramManager _programManager;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// All three dependencies are used on every read; nothing is cached, so each property
        /// reflects the newest data at call time.
        /// </summary>
        public HiStatus(IFoundationConfigurationManager foundationConfigurationManager, IActiveProgramInfoManager activeProgramInfoManager,
                        IProgramManager programManager)
        {
            // The arguments are stored without null checks, so a null dependency fails only later,
            // on the first property read that dereferences it.
            _foundationConfigurationManager = foundationConfigurationManager;
            _activeProgramInfoManager = activeProgramInfoManager;
            _programManager = programManager;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Resolves the current program id and looks it up in the program manager. If Mono mode has
        /// no data for the paired side, id 0 is looked up.
        /// </summary>
        public Program CurrentProgram
        {
            get
            {
                // Default id used whenever Mono mode yields nothing. For example, Mono mode with
                // PairedHiSide Left and a map holding only a Right entry ends with GetProgram(0).
                var currentProgramId = 0;

                // Only Mono mode reads live device data; any other mode uses the stored program
                // id.
                if (EnumAppMode.Mono == _foundationConfigurationManager.AppMode)
                {
                    // May return null when nothing has been received yet, in which case the id
                    // stays 0.
                    var activeInfos = _activeProgramInfoManager.GetLatestActiveProgramInfo();
                    // A null result skips every side check, so TryGetValue is never called on a
                    // null map.
                    if (activeInfos != null)
                    {
                        // Only Left, Right and TwoHiBoth are handled; any other paired side value
                        // leaves the id at 0.
                        if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                        {
                            ActiveProgramInfo activeInfo;
                            // The TryGetValue result is ignored; a missing ear leaves activeInfo
                            // null, which the next check handles.
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfo);
                            if (activeInfo != null)
                            {
                                currentProgramId = activeInfo.UserControl.CurrentProgram;
                            }
                        }
                        else if (EnumEarSide.Right == _foundationConfigurationManager.PairedHiSide)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                currentProgramId = activeInfo.UserControl.CurrentProgram;
                            }
                        }
                        else if (EnumEarSide.TwoHiBoth == _foundationConfigurationManager.PairedHiSide)
                        {
                            // With both ears paired, only the right ear's entry is consulted, so a
                            // missing right entry leaves the id at 0 even if a left entry exists.
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                currentProgramId = activeInfo.UserControl.CurrentProgram;
                            }
                        }
                    }
                }
                else
                {
                    // Outside Mono mode the stored id is passed straight to the program manager,
                    // with no check against the active program info.
                    currentProgramId = _foundationConfigurationManager.CurrentProgram;
                }

                // Receives 0 when no side matched, so whatever the program manager returns for id
                // 0 is returned.
                return _programManager.GetProgram(currentProgramId);
            }
        }

        /// <summary>
        /// Zoom is only known in Mono mode; every other mode, and any missing data, yields 0.
        /// </summary>
        public int CurrentIzoomValue
        {
            get
            {
                // Returned unchanged when not in Mono mode, when no info has arrived, when the
                // paired side is unhandled, or when the chosen ear has no entry.
                var izoomValue = 0;

                if (EnumAppMode.Mono == _foundationConfigurationManager.AppMode)
                {
                    // Fetched once per read and not cached, so two reads of this property may
                    // differ if new info arrives between them.
                    var activeInfos = _activeProgramInfoManager.GetLatestActiveProgramInfo();
                    if (activeInfos != null)
                    {
                        // Side selection follows the same pattern as CurrentProgram: the paired
                        // ear's entry, read through its UserControl.
                        if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfo);
                            if (activeInfo != null)
                            {
                                izoomValue = activeInfo.UserControl.IntelliZoom;
                            }
                        }
                        else if (EnumEarSide.Right == _foundationConfigurationManager.PairedHiSide)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                izoomValue = activeInfo.UserControl.IntelliZoom;
                            }
                        }
                        else if (EnumEarSide.TwoHiBoth == _foundationConfigurationManager.PairedHiSide)
                        {
                            // As in CurrentProgram, both-ears pairing reads the right ear only.
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                izoomValue = activeInfo.UserControl.IntelliZoom;
                            }
                        }
                    }
                }

                return izoomValue;
            }
        }

        /// <summary>
        /// Sound balance comes from live data in Mono mode and from the current program's ScValue
        /// otherwise.
        /// </summary>
        public int CurrentSoundBalanceValue
        {
            get
            {
                // Stays 0 in Mono mode when no ear entry matches; unlike CrosVcValue, there is no
                // fallback to the program's ScValue in that case.
                var soundBalanceValue = 0;

                if (EnumAppMode.Mono == _foundationConfigurationManager.AppMode)
                {
                    var activeInfos = _activeProgramInfoManager.GetLatestActiveProgramInfo();
                    if (activeInfos != null)
                    {
                        if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfo);
                            if (activeInfo != null)
                            {
                                soundBalanceValue = activeInfo.UserControl.SoundBalance;
                            }
                        }
                        else if (EnumEarSide.Right == _foundationConfigurationManager.PairedHiSide)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                soundBalanceValue = activeInfo.UserControl.SoundBalance;
                            }
                        }
                        else if (EnumEarSide.TwoHiBoth == _foundationConfigurationManager.PairedHiSide)
                        {
                            // Right ear only for both-ears pairing, so an info map with only a
                            // left entry leaves the value at 0.
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                soundBalanceValue = activeInfo.UserControl.SoundBalance;
                            }
                        }
                    }
                }
                else
                {
                    // This re-runs the whole CurrentProgram lookup.
                    soundBalanceValue = CurrentProgram.ScValue;
                }

                // In Mono mode this is either a live value or 0; outside Mono mode it is the
                // resolved program's ScValue.
                return soundBalanceValue;
            }
        }

        /// <summary>
        /// Mic mute is only known in Mono mode; every other mode reports not muted.
        /// </summary>
        public bool IsMicMuted
        {
            get
            {
                // Defaults to not muted, which is also the answer when Mono mode has no matching
                // ear data.
                var isMicMuted = false;

                if (EnumAppMode.Mono == _foundationConfigurationManager.AppMode)
                {
                    var activeInfos = _activeProgramInfoManager.GetLatestActiveProgramInfo();
                    if (activeInfos != null)
                    {
                        if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfo);
                            if (activeInfo != null)
                            {
                                isMicMuted = activeInfo.UserControl.MicMuted;
                            }
                        }
                        else if (EnumEarSide.Right == _foundationConfigurationManager.PairedHiSide)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                isMicMuted = activeInfo.UserControl.MicMuted;
                            }
                        }
                        else if (EnumEarSide.TwoHiBoth == _foundationConfigurationManager.PairedHiSide)
                        {
                            // Both flags start false so that an ear with no entry counts as
                            // unmuted and does not change the combined result.
                            bool rightSide = false;
                            bool leftSide = false;
                            ActiveProgramInfo activeInfoRight;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfoRight);
                            if (activeInfoRight != null)
                            {
                                rightSide = activeInfoRight.UserControl.MicMuted;
                            }
                            ActiveProgramInfo activeInfoLeft;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfoLeft);
                            if (activeInfoLeft != null)
                            {
                                leftSide = activeInfoLeft.UserControl.MicMuted;
                            }
                            // Either ear muted makes the pair report muted. For example, left
                            // muted and right unmuted yields true; only both unmuted or absent
                            // yields false.
                            isMicMuted = leftSide || rightSide;
                        }
                    }
                }

                return isMicMuted;
            }
        }

        /// <summary>
        /// Receiver mute comes from live data in Mono mode and from stored configuration otherwise.
        /// </summary>
        public bool IsReceiverMuted
        {
            get
            {
                // In Mono mode missing data gives false; the stored flag is consulted only outside
                // Mono mode.
                var isReceiverMuted = false;

                if (EnumAppMode.Mono == _foundationConfigurationManager.AppMode)
                {
                    var activeInfos = _activeProgramInfoManager.GetLatestActiveProgramInfo();
                    if (activeInfos != null)
                    {
                        if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfo);
                            if (activeInfo != null)
                            {
                                isReceiverMuted = activeInfo.UserControl.ReceiverMuted;
                            }
                        }
                        else if (EnumEarSide.Right == _foundationConfigurationManager.PairedHiSide)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                isReceiverMuted = activeInfo.UserControl.ReceiverMuted;
                            }
                        }
                        else if (EnumEarSide.TwoHiBoth == _foundationConfigurationManager.PairedHiSide)
                        {
                            // Same merge as IsMicMuted but reading left before right; the order
                            // does not affect the OR result.
                            bool leftSide = false;
                            bool rightSide = false;
                            ActiveProgramInfo activeInfoLeft;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfoLeft);
                            if (activeInfoLeft != null)
                            {
                                leftSide = activeInfoLeft.UserControl.ReceiverMuted;
                            }
                            ActiveProgramInfo activeInfoRight;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfoRight);
                            if (activeInfoRight != null)
                            {
                                rightSide = activeInfoRight.UserControl.ReceiverMuted;
                            }
                            // Unlike the program, zoom, balance, source and cross volume lookups,
                            // both mute properties combine both ears instead of reading only the
                            // right one.
                            isReceiverMuted = leftSide || rightSide;
                        }
                    }
                }
                else
                {
                    // Stored configuration value, not derived from the current program.
                    isReceiverMuted = _foundationConfigurationManager.IsReceiverMuted;
                }

                return isReceiverMuted;
            }
        }

        /// <summary>
        /// Returns the live streaming source for the paired side, or the hearing device mic when no
        /// live value is available.
        /// </summary>
        public EnumAudioStreamingSource AudioStreamingSource
        {
            get
            {
                // Each matched branch returns at once; every path that finds no entry falls
                // through to the default below.
                if (EnumAppMode.Mono == _foundationConfigurationManager.AppMode)
                {
                    var activeInfos = _activeProgramInfoManager.GetLatestActiveProgramInfo();
                    if (activeInfos != null)
                    {
                        if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfo);
                            if (activeInfo != null)
                            {
                                // Read from the entry's AudioStreamingSource part rather than from
                                // UserControl like the other values.
                                return activeInfo.AudioStreamingSource.AudioStreamingSourceValue;
                            }
                        }
                        else if (EnumEarSide.Right == _foundationConfigurationManager.PairedHiSide)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                return activeInfo.AudioStreamingSource.AudioStreamingSourceValue;
                            }
                        }
                        else if (EnumEarSide.TwoHiBoth == _foundationConfigurationManager.PairedHiSide)
                        {
                            // Both-ears pairing reports the right ear's source only.
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                return activeInfo.AudioStreamingSource.AudioStreamingSourceValue;
                            }
                        }
                    }
                }

                // Default for non-Mono modes as well as for Mono mode without a matching entry; no
                // stored setting for the source is read.
                return EnumAudioStreamingSource.Hearing_device_mic;
            }
        }

        /// <summary>
        /// Cross volume comes from live data in Mono mode. Whenever that data is missing, it falls
        /// back to the current program's CrossVcValue.
        /// </summary>
        public int CrosVcValue
        {
            get
            {
                // Unlike zoom and sound balance, a failed live lookup here does not yield 0 but
                // falls back to the program value.
                if (EnumAppMode.Mono == _foundationConfigurationManager.AppMode)
                {
                    var activeInfos = _activeProgramInfoManager.GetLatestActiveProgramInfo();
                    if (activeInfos != null)
                    {
                        if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Left, out activeInfo);
                            if (activeInfo != null)
                            {
                                // Cross level comes from the entry's AudioLevel part.
                                return activeInfo.AudioLevel.CrossLevel;
                            }
                        }
                        else if (EnumEarSide.Right == _foundationConfigurationManager.PairedHiSide)
                        {
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                return activeInfo.AudioLevel.CrossLevel;
                            }
                        }
                        else if (EnumEarSide.TwoHiBoth == _foundationConfigurationManager.PairedHiSide)
                        {
                            // Right ear only when both ears are paired.
                            ActiveProgramInfo activeInfo;
                            activeInfos.TryGetValue(EnumEarSide.Right, out activeInfo);
                            if (activeInfo != null)
                            {
                                return activeInfo.AudioLevel.CrossLevel;
                            }
                        }
                    }
                }
                else
                {
                    // CurrentProgram takes its stored-id path here, since the mode is not Mono.
                    return CurrentProgram.CrossVcValue;
                }

                // Reached in Mono mode when no ear data matched.
                return CurrentProgram.CrossVcValue;
            }
        }

        #endregion Public Properties
    }
}
