/*
 * Drives the screen that either saves the device's active program as a new personal program or
 * renames an existing personal one. Init reads the active program. When that program is not
 * personal, Init also takes a snapshot from the navigation stack, fills List with only the
 * settings that differ from it, and proposes a name. Each change to ProgramName recomputes
 * IsButtonEnabled, the length counter and the error message, and all three rely on
 * CheckDuplicateProgramName scanning the device's programs. SaveProgram and DeleteProgram act on
 * the program Init captured, so Init must run first.
 */
using MvvmHelpers;
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Telriria.NavigationModel;
using Xamarin.Essentials;
using Telriria.Models;
using SdkManager;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using LogTracker;
using Telriria.LogTracker.Entities.Dwh;
using Telriria.Helpers;
using GalaSoft.MvvmLight;
using Nito.AsyncEx.Synchronous;
using Telriria.AdobeAnalytics;
using static Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    /// <summary>
    /// InitialProgram is read once, in Init. Later changes to the device's active program,
    /// including the one SaveProgram makes, do not update it.
    /// </summary>
    public class SaveProgramViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Set only by VerifyProgramName, which puts it back to null once the name is acceptable.
        /// </summary>
        public string ErrorMessageLabel
        {
            get { return _ErrorMessageLabel; }
            set
            {
                base.Set(nameof(ErrorMessageLabel), ref _ErrorMessageLabel, value);
            }
        }
        /// <summary>
        /// A fixed value of 1 that does not depend on the feature list.
        /// </summary>
        public int TableColumnsCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Every assignment writes a log line with the old and new value before Set decides whether
        /// to raise a change notification.
        /// </summary>
        public bool ShowErrorMessage
        {
            get { return _ShowErrorMessage; }
            set
            {
                this.Log(string.Format("OLD VALUE{0} NEW VALUE{1}", _ShowErrorMessage, value));
                base.Set(nameof(ShowErrorMessage), ref _ShowErrorMessage, value);
            }
        }

        #region Fields

        /// <summary>
        /// The limit applies to the trimmed name. It is used for button enabling, for the too-long
        /// error, and as the denominator of the "n/22" counter.
        /// </summary>
        private const int MAX_LENGTH = 22;

        private string _ErrorMessageLabel;
        private bool _ShowErrorMessage;
        /// <summary>
        /// The source for the feature rows, the proposed name, the rename on edit, the base for a
        /// new save, and the target of delete.
        /// </summary>
        private IProgram InitialProgram;
        /// <summary>
        /// Assigned only when the active program is not personal. Otherwise it stays null on a
        /// first Init, every IsModified falls back to false, and List ends up empty.
        /// </summary>
        private ProgramSnapshotHandler ProgramSnapshot;

        /// <summary>
        /// Holds the rows of changed settings shown in the summary. PopulateFeatureList replaces
        /// its contents wholesale, and SummaryVisibility checks whether it has any items.
        /// </summary>
        public readonly ObservableRangeCollection<HearingAidFeature> List = new ObservableRangeCollection<HearingAidFeature>();
        /// <summary>
        /// Set to the program being renamed in Edit mode. CheckDuplicateProgramName skips this
        /// exact program, so keeping the current name is not reported as a duplicate.
        /// </summary>
        public PersonalProgram ChildProgram { get; set; }
        /// <summary>
        /// Null when the active program is not a BaseProgram. GetProgramName then works from a null
        /// display name.
        /// </summary>
        public BaseProgram ParentProgram { get; set; }

        #endregion

        /// <summary>
        /// Only the title is set here; Init must still be called before the other members hold
        /// meaningful values.
        /// </summary>
        public SaveProgramViewModel()
        {
            Title = LabelProvider.Get("CC_00");

        }

        /// <summary>
        /// Order matters here. The snapshot is fetched before PopulateFeatureList because every row
        /// reads it. CurrentPage and ChildProgram are set before ProgramName, because the
        /// ProgramName setter runs the duplicate check that exempts ChildProgram.
        /// </summary>
        public void Init(Page page)
                {
                    InitialProgram = SDKManager.Instance.PairedDevice.ActiveProgram;

                    if (!InitialProgram.IsPersonalProgram)
                    {
                        // With an empty navigation stack the descriptor is null and no snapshot is
                        // taken. A first parameter of another type also yields null through the as
                        // cast.
                        var descriptor = NavigationViewModel.NavigationStack.LastOrDefault();
                        ProgramSnapshot = descriptor?.Parameters[0] as ProgramSnapshotHandler;
                    }

                    PopulateFeatureList();

                    CurrentPage = page;

                    if (CurrentPage == Page.Edit)
                    {
                        ChildProgram = InitialProgram as PersonalProgram;
                    }
                    else
                    {
                        ParentProgram = InitialProgram as BaseProgram;
                    }

                    ProgramName = GetProgramName(CurrentPage);
                }

                /// <summary>
                /// In Edit mode the current name is proposed unchanged. Otherwise a free numbered
                /// variant of the parent's display name is built.
                /// </summary>
                private string GetProgramName(Page page)
                {
                    if (page == Page.Edit)
                    {
                        ChildProgram = InitialProgram as PersonalProgram;
                        return ChildProgram?.Name;
                    }

                    ParentProgram = InitialProgram as BaseProgram;

                    // Splits on single spaces. A null display name, or no parent program, leaves
                    // list null and sends control to the else branch.
                    var list = ParentProgram?.GetDisplayName()?.Split(" ")?.ToList();

                    // Worked cases. "Outdoor 3" becomes base "Outdoor" with numbering from 3. A
                    // lone "5" fails the count check, so it is treated as text and yields "5 2".
                    // "Music" takes the else branch and starts at 2.
                    if (int.TryParse(list != null ? list.Last() : null, out int number) && list?.Count > 1)
                    {
                        // Remove the number
                        list.RemoveAt(list.Count - 1);
                        var str = String.Join(" ", list.ToArray());

                        return PopulateName(str, number);
                    }
                    else
                    {
                       // With no parent program the display name is null, as in the
                       // null-conditional chain above.
                       return PopulateName(ParentProgram?.GetDisplayName(), 2);
                    }
                }

        /// <summary>
        /// Appends a space and the number, then counts upward until no device program has that
        /// trimmed name. For example, "Music" with "Music 2" and "Music 3" already present returns
        /// "Music 4". A null name interpolates as empty, giving " 2".
        /// </summary>
        public string PopulateName(string name, int number)
        {
            // Check now for dupicate
            while(CheckDuplicateProgramName($"{name} {number}"))
            {
                // Increase it by one
                number++;
            }

            return $"{name} {number}";
        }

        /// <summary>
        /// Builds a candidate row for each feature the device or program supports. Each row carries
        /// the current value, the snapshot value and a modified flag. Volumes come from the paired
        /// device, the next four features from InitialProgram, and the streamer, spatial and
        /// equalizer gates from the device's current ActiveProgram.
        /// </summary>
        private void PopulateFeatureList()
        {
            var added = new List<HearingAidFeature>();

            if (SDKManager.Instance.PairedDevice.HasLeft)
            {
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.LeftVolume,
                    Title = LabelProvider.Get("SP_06"),
                    Value = SDKManager.Instance.PairedDevice.LeftVolume.ToString(),
                    OldValue = ProgramSnapshot?.Snapshot?.LeftVolume.ToString(),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.LeftVolume, InitialProgram) ?? false
                });
            }

            if (SDKManager.Instance.PairedDevice.HasRight)
            {
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.RightVolume,
                    Title = LabelProvider.Get("SP_07"),
                    Value = SDKManager.Instance.PairedDevice.RightVolume.ToString(),
                    OldValue = ProgramSnapshot?.Snapshot?.RightVolume.ToString(),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.RightVolume, InitialProgram) ?? false
                });
            }

            // Text-valued features go through TraslateFeature. With no snapshot the old value is
            // null and IsModified is false.
            if (InitialProgram.HasSpeechFocus)
            {
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.HearingDirection,
                    Title = LabelProvider.Get("SP_08"),
                    Value = TraslateFeature(InitialProgram.GetFeature(FeatureType.SpeechFocus).Value),
                    OldValue = TraslateFeature(ProgramSnapshot?.GetOldValueFromfeature(FeatureType.SpeechFocus)),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.HearingDirection, InitialProgram) ?? false
                });
            }

            if (InitialProgram.HasWindReduction)
            {
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.WindReduction,
                    Title = LabelProvider.Get("SP_09"),
                    Value = TraslateFeature(InitialProgram.GetFeature(FeatureType.WindReduction).Value),
                    OldValue = TraslateFeature(ProgramSnapshot?.GetOldValueFromfeature(FeatureType.WindReduction)),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.WindReduction, InitialProgram) ?? false
                });
            }

            if (InitialProgram.HasNoiseReduction)
            {
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.NoiseReduction,
                    Title = LabelProvider.Get("SP_10"),
                    Value = TraslateFeature(InitialProgram.GetFeature(FeatureType.NoiseReduction).Value),
                    OldValue = TraslateFeature(ProgramSnapshot?.GetOldValueFromfeature(FeatureType.NoiseReduction)),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.NoiseReduction, InitialProgram) ?? false
                });
            }

            // The balance row shows the number itself, not a translated label.
            if (InitialProgram.HasBalance)
            {
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.Balance,
                    Title = LabelProvider.Get("CC_19"),
                    Value = InitialProgram.BalanceVolume.Value.ToString(),
                    OldValue = ProgramSnapshot?.Snapshot?.BalanceVolume.ToString(),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.Balance, InitialProgram) ?? false
                });
            }

            // Streamer rows require the program to have a streamer, and then a row is added only
            // for each side the device actually has.
            if (SDKManager.Instance.PairedDevice.ActiveProgram.HasStreamer)
            {
                if (SDKManager.Instance.PairedDevice.HasLeft)
                {
                    added.Add(new HearingAidFeature
                    {
                        FeatureType = HearingAidFeatureType.StreamerLeftVolume,
                        Title = LabelProvider.Get("SP_34"),
                        Value = SDKManager.Instance.PairedDevice.StreamerLeftVolume.ToString(),
                        OldValue = ProgramSnapshot?.Snapshot?.StreamerLeftVolume.ToString(),
                        IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.StreamerLeftVolume, InitialProgram) ?? false
                    });
                }
                if (SDKManager.Instance.PairedDevice.HasRight)
                {
                    added.Add(new HearingAidFeature
                    {
                        FeatureType = HearingAidFeatureType.StreamerRightVolume,
                        Title = LabelProvider.Get("SP_35"),
                        Value = SDKManager.Instance.PairedDevice.StreamerRightVolume.ToString(),
                        OldValue = ProgramSnapshot?.Snapshot?.StreamerRightVolume.ToString(),
                        IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.StreamerRightVolume, InitialProgram) ?? false
                    });
                }
            }

            if (SDKManager.Instance.PairedDevice.ActiveProgram.HasSpatialConfigurator)
            {
                // The IntelliZoom row shows the device value mirrored through
                // ConvertIntelliZoomFromSdk, while OldValue shows the snapshot value exactly as
                // stored.
                if (SDKManager.Instance.PairedDevice.IsIntelliZoomAvailable)
                {
                    added.Add(new HearingAidFeature
                    {
                        FeatureType = HearingAidFeatureType.SpatialConfiguratorIntelliZoom,
                        Title = LabelProvider.Get("SP_08"),
                        Value = ConvertIntelliZoomFromSdk(SDKManager.Instance.PairedDevice.IntelliZoom).ToString(),
                        OldValue = ProgramSnapshot?.Snapshot?.SpatialConfiguration?.IntelliZoom.ToString(),
                        IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.SpatialConfiguratorIntelliZoom, InitialProgram) ?? false
                    });
                }

                // Always add
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.SpatialConfiguratorSideLookNarrowfocus,
                    Title = LabelProvider.Get("SP_08"),
                    Value = SDKManager.Instance.PairedDevice.SideLookNarrowFocus.ToString(),
                    OldValue = ProgramSnapshot?.Snapshot?.SpatialConfiguration.SideLookNarrowFocus.ToString(),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.SpatialConfiguratorSideLookNarrowfocus, InitialProgram) ?? false
                });
            }

            // Equalizer rows are added in the order treble, middle and bass. Middle is added only
            // when the program reports HasMiddle.
            if (SDKManager.Instance.PairedDevice.ActiveProgram.HasBassMiddleTreble)
            {
                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.EqualizerTreble,
                    Title = LabelProvider.Get("SP_11"),
                    Value = SDKManager.Instance.PairedDevice.ActiveProgram.BassMiddleTrebleVolume.Treble.ToString(),
                    OldValue = ProgramSnapshot?.Snapshot?.BassMiddleTrebleVolume?.Treble.ToString(),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.EqualizerTreble, InitialProgram) ?? false
                });

                if (SDKManager.Instance.PairedDevice.ActiveProgram.BassMiddleTrebleVolume.HasMiddle)
                {
                    added.Add(new HearingAidFeature
                    {
                        FeatureType = HearingAidFeatureType.EqualizerMiddle,
                        Title = LabelProvider.Get("SP_12"),
                        Value = SDKManager.Instance.PairedDevice.ActiveProgram.BassMiddleTrebleVolume.Middle.ToString(),
                        OldValue = ProgramSnapshot?.Snapshot?.BassMiddleTrebleVolume?.Middle.ToString(),
                        IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.EqualizerMiddle, InitialProgram) ?? false
                    });
                }

                added.Add(new HearingAidFeature
                {
                    FeatureType = HearingAidFeatureType.EqualizerBass,
                    Title = LabelProvider.Get("SP_13"),
                    Value = SDKManager.Instance.PairedDevice.ActiveProgram.BassMiddleTrebleVolume.Bass.ToString(),
                    OldValue = ProgramSnapshot?.Snapshot?.BassMiddleTrebleVolume?.Bass.ToString(),
                    IsModified = ProgramSnapshot?.IsModified(HearingAidFeatureType.EqualizerBass, InitialProgram) ?? false
                });
            }

            // Unmodified rows are dropped, and the collection's contents are replaced in one call
            // rather than item by item.
            List.ReplaceRange(added.Where(item => item.IsModified));
        }

        /// <summary>
        /// Mirrors the value against the device maximum. With a maximum of 10, an input of 3 gives
        /// 7. Applying the method twice returns the original value.
        /// </summary>
        public int ConvertIntelliZoomFromSdk(int uiValue)
        {
            int max = SDKManager.Instance.PairedDevice.IntelliZoomMax;
            return max - uiValue;
        }

        /// <summary>
        /// A null input returns null, so a missing snapshot shows no old value. A value with no
        /// case below returns an empty string rather than null. Neutral and stateless share one
        /// label.
        /// </summary>
        private string TraslateFeature(FeatureValue? value)
        {
            if (value == null)
                return null;

            string label = "";

            if (value != null)
                switch (value)
                {
                    case FeatureValue.feature_neutral: label = LabelProvider.Get("SP_26"); break;
                    case FeatureValue.feature_off: label = LabelProvider.Get("SP_27"); break;
                    case FeatureValue.feature_auto: label = LabelProvider.Get("SP_28"); break;
                    case FeatureValue.feature_back: label = LabelProvider.Get("SP_29"); break;
                    case FeatureValue.feature_front: label = LabelProvider.Get("SP_30"); break;
                    case FeatureValue.feature_stateless: label = LabelProvider.Get("SP_26"); break;
                    case FeatureValue.feature_all: label = LabelProvider.Get("SP_31"); break;
                    case FeatureValue.feature_local: label = LabelProvider.Get("SP_32"); break;
                    case FeatureValue.feature_right: label = LabelProvider.Get("SP_33"); break;
                    case FeatureValue.feature_low: label = LabelProvider.Get("CC_09"); break;
                    case FeatureValue.feature_medium: label = LabelProvider.Get("CC_10"); break;
                    case FeatureValue.feature_high: label = LabelProvider.Get("CC_11"); break;
                    case FeatureValue.feature_standard: label = LabelProvider.Get("CC_08"); break;
                    default: break;
                }
            return label;
        }
        /// <summary>
        /// Depends on CurrentPage; any page other than New or Edit yields an empty heading.
        /// </summary>
        public string Heading
        {
            get
            {
                string labelname = "";
                switch (CurrentPage)
                {
                    case Page.New: labelname = LabelProvider.Get("SP_37"); break;
                    case Page.Edit: labelname = LabelProvider.Get("SP_14"); break;
                    default:
                        break;
                }
                return labelname;
            }
        }
        public string Hint { get => LabelProvider.Get("SP_03"); }
        public string Summary { get => LabelProvider.Get("SP_38"); }
        /// <summary>
        /// Chosen per page like Heading, with an empty string for pages other than New and Edit.
        /// </summary>
        public string ButtonText
        {
            get
            {
                string labelname = "";
                switch (CurrentPage)
                {
                    case Page.New: labelname = LabelProvider.Get("SP_05"); break;
                    case Page.Edit: labelname = LabelProvider.Get("SP_15"); break;
                    default:
                        break;
                }
                return labelname;
            }
        }

        /// <summary>
        /// Assigned in Init before ProgramName, and read by Heading and ButtonText each time they
        /// are fetched.
        /// </summary>
        public Page CurrentPage { get; set; }

        public bool _IsButtonEnabled;
        public bool IsButtonEnabled
        {
            get => _IsButtonEnabled;
            set
            {
                base.Set(() => IsButtonEnabled, ref _IsButtonEnabled, value);
            }
        }

        /// <summary>
        /// The setter formats what it stores, so assigning "5" stores "5/22". Before the first
        /// assignment the getter returns a bare "0" without the suffix.
        /// </summary>
        public string _ProgramNameLength = null;
        public string ProgramNameLength
        {
            get => _ProgramNameLength != null ? _ProgramNameLength : "0";
            set
            {
                base.Set(() => ProgramNameLength, ref _ProgramNameLength, $"{value}" + "/" + MAX_LENGTH);
            }
        }

        private string _ProgramName = null;
        public string ProgramName
        {
            // A null backing value reads as an empty string, so callers and the length counter
            // never see null.
            get => _ProgramName != null ? _ProgramName : "";
            set
            {
                base.Set(() => ProgramName, ref _ProgramName, value);
                // A null value makes the lifted comparisons false, so the button is disabled. A
                // whitespace-only name trims to length 0 and is disabled as well. "  Music 2 "
                // trims to 7 characters and is enabled if no other program uses that name.
                IsButtonEnabled = value?.Trim().Length >= 1 && value?.Trim().Length <= MAX_LENGTH && !CheckDuplicateProgramName(ProgramName);
                // Reads through the getter, which never returns null. An empty name therefore
                // stores "0/22".
                ProgramNameLength = $"{ProgramName?.Trim()?.Length}";
                VerifyProgramName();
            }
        }

        public string AlertTitle { get => LabelProvider.Get("SP_22"); }
        public string AlertMessage { get => LabelProvider.Get("SP_23"); }
        public string AlertConfirmButtonText { get => LabelProvider.Get("SP_25"); }
        public string AlertCancelButtonText { get => LabelProvider.Get("SP_24"); }
        public string ToastMessageProgramSaved { get => LabelProvider.Get("SP_18"); }

        public string ToastMessageProgramDeleted { get => LabelProvider.Get("SP_19"); }
        /// <summary>
        /// Computed on each read: true when at least one modified setting is listed.
        /// </summary>
        public bool SummaryVisibility => List.Any();

        /// <summary>
        /// Goes through the setter, so the button is disabled, the counter drops to "0/22", and any
        /// error is cleared.
        /// </summary>
        public void ClearNameProgram()
        {
            ProgramName = "";
        }

        /// <summary>
        /// The length check runs first, so an over-long name that is also a duplicate shows only
        /// the length error. An empty name passes both checks and clears the error, while the
        /// setter has already disabled the button.
        /// </summary>
        public void VerifyProgramName()
        {
            if (ProgramName.Trim().Length > MAX_LENGTH)
            {
                ShowErrorMessage = true;
                ErrorMessageLabel = LabelProvider.Get("SP_39");
                return;
            }

            if (CheckDuplicateProgramName(ProgramName))
            {
                ShowErrorMessage = true;
                ErrorMessageLabel = LabelProvider.Get("SP_20");
                return;
            }

            ShowErrorMessage = false;
            ErrorMessageLabel = null;
        }

        /// <summary>
        /// Compares trimmed names with an exact, case-sensitive match. A null candidate or program
        /// name never matches. In New mode ChildProgram is null, so any match counts.
        /// </summary>
        private bool CheckDuplicateProgramName(string ProgramName)
        {
            string trimmedName = ProgramName?.Trim();

            foreach (IProgram program in SDKManager.Instance.PairedDevice.Programs)
            {
                string currentProgram = program.Name?.Trim();

                if (trimmedName != null && trimmedName.Equals(currentProgram))
                {
                    // The interface comparison is by reference, so only the very program being
                    // edited is exempt, not another program that happens to share its name.
                    if (ChildProgram == null || program != ChildProgram)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only a personal program is deleted; any other active program leaves this method without
        /// effect.
        /// </summary>
        public void DeleteProgram()
        {
            var programToDelete = InitialProgram as PersonalProgram;
            programToDelete?.Delete();
        }

        /// <summary>
        /// With edit true, InitialProgram is renamed in place. Otherwise a new personal program is
        /// created from the base program. Both paths end by making the result the device's active
        /// program.
        /// </summary>
        public void SaveProgram(bool edit)
        {
            IProgram program;

            if (edit)
            {
                (InitialProgram as PersonalProgram).Name = ProgramName;
                program = InitialProgram;
            }
            else
            {
                BaseProgram parentProgram = InitialProgram as BaseProgram;
                // When the active program is not a base program, nothing is tracked or saved and
                // the active program is left unchanged.
                if (parentProgram == null)
                    return;

                // Tracking happens before the save, with the current navigation descriptor and the
                // chosen name.
                Controlcenter_SaveProgram.Track(NavigationViewModel.NavigationStack.LastOrDefault(), null, new string[] { ProgramName });
                program = parentProgram.SaveAsNewPersonalProgram(ProgramName);

                ControlCenterEvent.LogNewProgram(ProgramName);

                // The snapshot is reset only on the new-program path. It is null when Init began
                // from a personal program.
                ProgramSnapshot?.Reset();
            }

            // Activates the renamed or newly created program.
            SDKManager.Instance.PairedDevice.ActiveProgram = program;
        }
    }
}
