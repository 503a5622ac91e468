/*
 * Defines the abstract base for a hearing system, plus the helper types for tone, balance and
 * personal programs. Connection state changes are applied one at a time on the thread pool under
 * an async lock, and then announced through an event and property notifications. Volume accessors
 * pass through to per-side calculators, returning 0 or ignoring writes when that side is missing
 * or disconnected. The public program list merges the device programs with user-made personal
 * programs. Each personal program wraps a device base program plus a ReadOnlyProgram snapshot,
 * keyed by a GUID and stored as JSON in the key-value storage handler through
 * PersonalProgramsStorage.
 */
using Nito.AsyncEx;
using SdkManager.FirmwareUpdate;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SdkManager.Mvvm;

namespace SdkManager
{
    /// <summary>
    /// Subclasses supply the device-specific members. The base class owns connection-state
    /// sequencing, active-program selection and merging of the program list.
    /// </summary>
    public abstract class BaseHearingSystem : SdkObservableObject, IHearingSystem
    {
        public abstract bool IsConnected { get; }
        public abstract bool IsLeftConnected { get; }
        public abstract bool IsRightConnected { get; }

        /// <summary>
        /// Static, so one event object is shared by every instance of every subclass; it starts
        /// unsignaled.
        /// </summary>
        protected static ManualResetEvent MRE = new ManualResetEvent(false);

        /// <summary>
        /// Orders the work queued by the ConnectionState setter, so one state is fully applied
        /// before the next starts.
        /// </summary>
        private readonly AsyncLock _ConnectionStateMutex = new AsyncLock();

        private ConnectionState _ConnectionState;

        private bool _IsConnectionInProgress = false;

        public abstract void AbortConnection();

        public abstract void Connect();

        public abstract void Disconnect();

        protected abstract BaseVolumeCalculator VolumeCalculatorLeft { get; }

        protected abstract BaseVolumeCalculator VolumeCalculatorRight { get; }

        public abstract bool HasMute { get; }

        public abstract bool IsLeftMute { get; set; }

        public abstract bool IsRightMute { get; set; }

        protected abstract BaseVolumeCalculator VolumeStreamerCalculatorLeft { get; }

        protected abstract BaseVolumeCalculator VolumeStreamerCalculatorRight { get; }

        public abstract bool HasStreamerMute { get; }

        public abstract bool IsStreamerLeftMute { get; set; }

        public abstract bool IsStreamerRightMute { get; set; }

        protected abstract ObservableRangeCollection<IProgram> ProgramsSdk { get; }
        /// <summary>
        /// Merged list exposed by Programs: device programs first, then personal programs. Its
        /// contents are replaced in place, so holders of the reference see updates.
        /// </summary>
        private ObservableRangeCollection<IProgram> _Programs = new ObservableRangeCollection<IProgram>();
        /// <summary>
        /// Any change to this collection also runs ProgramsSdk_CollectionChanged, the same handler
        /// wired for ProgramsSdk in the constructor.
        /// </summary>
        internal ObservableRangeCollection<PersonalProgram> PersonalPrograms = new ObservableRangeCollection<PersonalProgram>();
        protected abstract IProgram GetActiveProgram();
        protected abstract bool SetActiveProgram(IProgram program);
        /// <summary>
        /// Stamped each time the ActiveProgram setter applies a change.
        /// RaiseActiveProgramChangedFromHA reads it to ignore the device's echo of that change.
        /// </summary>
        private DateTime ActiveProgramSetTimestamp;

        /// <summary>
        /// Cache behind ActiveProgram. It is filled lazily from GetActiveProgram and overwritten by
        /// the setter.
        /// </summary>
        protected internal IProgram _ActiveProgram;

        public abstract void Forget();

        public abstract string BluetoothName { get; }

        public abstract string LeftBluetoothName { get; }

        public abstract string RightBluetoothName { get; }

        public abstract bool HasLeft { get; }

        public abstract bool HasRight { get; }

        public abstract bool IsComplete { get; }

        public abstract bool IsMfi { get; }

        private Info _Info;
        private HearingSystemUsage _Usage;

        public abstract SignalStrenght BtSignalStrenght { get; }

        public abstract BatteryInfo LeftBatteryInfo { get; }

        public abstract BatteryInfo RightBatteryInfo { get; }

        public virtual HearingSystemFittingConfiguration FittingConfiguration
        {
            get
            {
                // Pair is returned whenever HasLeft equals HasRight, including when both are
                // false. Only a one-sided system yields SingleLeft or SingleRight.
                HearingSystemFittingConfiguration config = HearingSystemFittingConfiguration.Pair;
                if(this.HasLeft != this.HasRight)
                {
                    if (this.HasLeft)
                    {
                        config = HearingSystemFittingConfiguration.SingleLeft;
                    }
                    else
                    {
                        config = HearingSystemFittingConfiguration.SingleRight;
                    }
                }

                return config;
            }
        }

        // ConnectionState

        public event Action<IHearingSystem, ConnectionState> OnConnectionStateChanged;

        public ConnectionState ConnectionState
        {
            get { return this._ConnectionState; }
            protected set
            {
                // The setter returns before the state is applied: work runs on the thread pool
                // under an async lock, so a read right after assignment can still see the old
                // state. Successive assignments are applied one at a time, in assignment order: the
                // lock is queued for here, before the work goes to the thread pool.
                var locked = this._ConnectionStateMutex.LockAsync();
                Task.Run(async () =>
                {
                    using (await locked)
                    {
                        // Compared with the state current when the queued work runs, not when it
                        // was assigned. Two queued assignments of the same value therefore apply
                        // once.
                        if (this._ConnectionState == value)
                            return;

                        var connectionState = value;
                        LogUtils.SdkLog(this, $"setting ConnectionState to {connectionState}");

                        // The lock stays held while InitAfterConnection is awaited, so later
                        // assignments wait for initialization. A false result is published as
                        // ConnectionFailed instead of the requested state, and PairedDevice is set
                        // before initialization starts.
                        if (connectionState == ConnectionState.Connected || connectionState == ConnectionState.ConnectedWhileCharging)
                        {
                            BaseSDKManager.Instance.PairedDevice = this;
                            var isInitSucceded = await this.InitAfterConnection();
                            this.IsConnectionInProgress = false;
                            this.SetCurrentStateAndNotify(isInitSucceded ? connectionState : ConnectionState.ConnectionFailed);
                            return;
                        }
                        else if (connectionState == ConnectionState.Connecting)
                        {
                            this.IsConnectionInProgress = true;
                        }
                        else if (connectionState != ConnectionState.Connecting && connectionState != ConnectionState.ConnectedLeft && connectionState != ConnectionState.ConnectedRight)
                        {
                            // Keep evaluation in progress as long as we are connecting or we are connected one piece.
                            this.IsConnectionInProgress = false;
                        }

                        this.SetCurrentStateAndNotify(value);
                    }
                });
            }
        }

        /// <summary>
        /// Called from the thread-pool work in the ConnectionState setter, so subscribers are
        /// notified off the assigning thread. The event fires before the property notifications.
        /// </summary>
        private void SetCurrentStateAndNotify(ConnectionState value)
        {
            this._ConnectionState = value;
            this.OnConnectionStateChanged?.Invoke(this, this._ConnectionState);
            // Things will have changed...
            this.RaisePropertyChanged(nameof(ConnectionState));
            // The connection flags are abstract and may derive from the state, so their
            // notifications are raised alongside ConnectionState.
            this.RaisePropertyChanged(nameof(IsLeftConnected));
            this.RaisePropertyChanged(nameof(IsRightConnected));
            this.RaisePropertyChanged(nameof(IsConnected));
        }

        public bool IsConnectionInProgress
        {
            get { return this._IsConnectionInProgress; }
            // Written only by the ConnectionState worker: true on Connecting, false once a full
            // connection is applied or on any state other than the partial ones.
            private set { this.SetProperty(ref this._IsConnectionInProgress, value); }
        }

        /// <summary>
        /// Override this method to perform anything needed after each connection in the specific implementation.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task returns the result of the operation.</returns>
        protected virtual Task<bool> InitAfterConnection()
        {
            // Default reports success; returning false turns a Connected or ConnectedWhileCharging
            // assignment into ConnectionFailed.
            return Task.FromResult(true);
        }

        internal virtual bool Lock(int timeoutMs)
        {
            // Default implementation acquires nothing and always reports success.
            return true;
        }

        internal virtual void Unlock()
        {
        }

        // Volume

        public int LeftMaxVolume
        {
            get
            {
                // Maximum depends on whether the side is fitted (HasLeft), not on whether it is
                // currently connected.
                if (!HasLeft)
                    return 0;
                return this.VolumeCalculatorLeft.CombinedMaxVolume;
            }
        }

        public int RightMaxVolume
        {
            get
            {
                if (!HasRight)
                    return 0;
                return this.VolumeCalculatorRight.CombinedMaxVolume;
            }
        }

        public int LeftVolume
        {
            get
            {
                // A disconnected side reads as 0, and writes to it are dropped without error.
                if (!this.IsLeftConnected)
                    return 0;
                return this.VolumeCalculatorLeft.GetVolume();
            }
            set
            {
                if (!this.IsLeftConnected)
                    return;
                this.VolumeCalculatorLeft.SetVolume(value);
            }
        }

        public int RightVolume
        {
            get
            {
                if (!this.IsRightConnected)
                    return 0;
                return this.VolumeCalculatorRight.GetVolume();
            }
            set
            {
                if (!this.IsRightConnected)
                    return;
                this.VolumeCalculatorRight.SetVolume(value);
            }
        }

        public virtual bool IsVolumeCoupled => false;

        public virtual bool IsStreamerVolumeCoupled { get; protected set; }

        public int StreamerLeftVolume
        {
            get
            {
                if (!this.IsLeftConnected)
                    return 0;
                // Reading ActiveProgram may query the device through GetActiveProgram when no
                // program is cached.
                if (ActiveProgram == null || !ActiveProgram.HasStreamer)
                    return 0;
                return this.VolumeStreamerCalculatorLeft.GetVolume();
            }
            set
            {
                if (!this.IsLeftConnected)
                    return;
                // Writes are dropped unless the active program supports a streamer, so a value set
                // under another program is not stored.
                if (ActiveProgram == null || !ActiveProgram.HasStreamer)
                    return;
                this.VolumeStreamerCalculatorLeft.SetVolume(value);
            }
        }

        public int StreamerRightVolume
        {
            get
            {
                if (!this.IsRightConnected)
                    return 0;
                if (ActiveProgram == null || !ActiveProgram.HasStreamer)
                    return 0;
                return this.VolumeStreamerCalculatorRight.GetVolume();
            }
            set
            {
                if (!this.IsRightConnected)
                    return;
                if (ActiveProgram == null || !ActiveProgram.HasStreamer)
                    return;
                this.VolumeStreamerCalculatorRight.SetVolume(value);
            }
        }

        public ObservableRangeCollection<IProgram> Programs => this._Programs;

        public IProgram ActiveProgram
        {
            // A null result from GetActiveProgram is not cached, so the device is queried again on
            // the next read.
            get { return this._ActiveProgram ?? (this._ActiveProgram = this.GetActiveProgram()); }
            set
            {
                // For personal programs, equality is by the clone's UniqueKey, so re-selecting the
                // same personal program does nothing.
                if (value == null || object.Equals(this.ActiveProgram, value))
                    return;

                // A personal program that is not in the merged list (for example, one already
                // removed) is rejected.
                if (value.IsPersonalProgram &&
                    this.Programs.Contains(value) == false)
                {
                    return;
                }

                (this.ActiveProgram as ISelectableProgram)?.Deselect();
                this._ActiveProgram = value;
                this.ActiveProgramSetTimestamp = DateTime.Now;
                IProgram programToSelect;

                // The device knows only base programs, so a personal program is applied by
                // switching the device to its base program.
                if (this.ActiveProgram.IsPersonalProgram)
                {
                    programToSelect = ((PersonalProgram)this.ActiveProgram).BaseProgram;
                }
                else
                {
                    programToSelect = this.ActiveProgram;
                }

                this.SetActiveProgram(programToSelect);
                (this.ActiveProgram as ISelectableProgram)?.Select();
                RaisePropertyChanged(nameof(ActiveProgram));
            }
        }

        /// <summary>
        /// Handles a program change reported by the device and mirrors it into ActiveProgram.
        /// </summary>
        internal void RaiseActiveProgramChangedFromHA()
        {
            var newActiveProgram = GetActiveProgram();
            var personalProgram = ActiveProgram as PersonalProgram;
            // Selecting a personal program switches the device to its base program, and the device
            // then reports that base program back. Within 3000 ms that echo is ignored, so the
            // personal program stays active. For example, an echo at 1200 ms is skipped, while one
            // at 3500 ms makes the base program active.
            if (newActiveProgram != null && personalProgram?.BaseProgram == newActiveProgram)
            {
                var damper = (int)(DateTime.Now - this.ActiveProgramSetTimestamp).TotalMilliseconds;
                LogUtils.SdkLog(this, $"notification from base program {damper}");
                if (damper < 3000)
                {
                    LogUtils.SdkLog(this, $"notification skipped");
                    return;
                }
            }
            // A null program from the device is ignored by the setter.
            ActiveProgram = newActiveProgram;
        }

        public event Action<IHearingSystem, IProgram> OnAutoProgramSelected;

        protected void RaiseAutoProgramSelected(IProgram activeProgram)
        {
            this.OnAutoProgramSelected?.Invoke(this, activeProgram);
        }

        /// <summary>
        /// Shared handler for ProgramsSdk and PersonalPrograms. It rebuilds the personal list,
        /// re-sorts it and replaces the merged Programs list.
        /// </summary>
        private void ProgramsSdk_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var allPersonal = new List<PersonalProgram>();
            // Adding or removing a personal program keeps the existing PersonalProgram objects and
            // only re-sorts them.
            if (sender == this.PersonalPrograms &&
                (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove))
            {
                allPersonal.AddRange(this.PersonalPrograms);
            }

            // A change in the device programs recreates every personal program from storage.
            // Stored entries whose base program key no longer matches any device program are
            // dropped.
            if (sender == this.ProgramsSdk)
            {
                var allCreated = PersonalProgramsStorage.RetrieveFromStorage();
                var idList = this.ProgramsSdk.Select(x => x.GetBaseProgramKey()).ToList();
                allCreated.RemoveAll(prog => !idList.Contains(prog.BaseProgramKey));

                foreach (var readOnlyProgram in allCreated)
                {
                    // First cannot fail here, because entries without a matching key were removed
                    // above.
                    var baseProg = this.ProgramsSdk.First(x => x.GetBaseProgramKey() == readOnlyProgram.BaseProgramKey) as BaseProgram;
                    var personalProgram = new PersonalProgram(this, baseProg, readOnlyProgram);
                    allPersonal.Add(personalProgram);
                }
            }

            if (sender == this.PersonalPrograms &&
                e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
            {
                // Editing of one element (previously done on old PersonalPrograms): avoid reordering.
                return;
            }
            // Orders personal programs by the position of their base program in ProgramsSdk, then
            // by name, ignoring case. Example: base A at index 0 and B at index 1, with personal
            // programs zeta(A), Alpha(B) and beta(A), gives beta, zeta, Alpha.
            allPersonal.Sort((first,second) =>
            {
                if (first.BaseProgram == second.BaseProgram)
                    return first.CompareTo(second);
                return this.ProgramsSdk.IndexOf(first.BaseProgram).CompareTo(this.ProgramsSdk.IndexOf(second.BaseProgram));
            });
            var all = new List<IProgram>(this.ProgramsSdk);
            all.AddRange(allPersonal);
            PersonalProgram selectedProgram = null;
            // After a device list change, the previously selected personal program is looked up by
            // its remembered UniqueKey.
            if (sender == this.ProgramsSdk)
            {
                var lastSelectedPersonalProgramUniqueKey = PersonalProgramsStorage.LastSelectedPersonalProgram();
                if (lastSelectedPersonalProgramUniqueKey != null)
                {
                    selectedProgram = allPersonal.FirstOrDefault(x => x.Clone.UniqueKey == lastSelectedPersonalProgramUniqueKey);
                }
                // If this raises CollectionChanged, the handler runs again with PersonalPrograms
                // as sender before _Programs is replaced below.
                this.PersonalPrograms.ReplaceRange(allPersonal);
            }
            this._Programs.ReplaceRange(all);
            // Selection comes after Programs is replaced, because the ActiveProgram setter rejects
            // personal programs not yet in that list.
            if (selectedProgram != null)
            {
                ActiveProgram = selectedProgram;
            }
        }

        public Info Info
        {
            get { return this._Info; }
            protected set { this.SetProperty(ref this._Info, value); }
        }

        public HearingSystemUsage Usage
        {
            // Never returns null: an empty usage object is created and cached on first read.
            get { return this._Usage ?? (this._Usage = new EmptyHearingSystemUsage()); }
            protected set { this.SetProperty(ref this._Usage, value); }
        }

        private bool _IsRfuEnabled;

        public bool IsRfuEnabled
        {
            get { return this._IsRfuEnabled; }
            protected set { this.SetProperty(ref this._IsRfuEnabled, value); }
        }

        /// <summary>
        /// The members below default to a system without these features. Getters return fixed
        /// values and setters ignore their input.
        /// </summary>
        public virtual List<CloudHelperHIDataModel> CloudHelperHIDataModel => null;

        public virtual bool IsAdaptiveStreamerAvailable => false;

        public virtual bool IsAdaptiveStreamerActive
        {
            get => false;
            set { }
        }

        public virtual ObservableRangeCollection<string> IntelliZoomCollection => this._IntelliZoomCollection;
        public virtual ObservableRangeCollection<string> SideLookNarrowFocusCollection => this._SideLookNarrowFocusCollection;

        public virtual bool IsSpatialConfiguratorAvailable => false;
        public virtual bool IsIntelliZoomAvailable => false;
        public virtual SpatialConfigurationAvailabilityHS HearingAidPerformanceLevel => SpatialConfigurationAvailabilityHS.None;

        public virtual SideLookNarrowFocusHS SideLookNarrowFocus
        {
            get { return SideLookNarrowFocusHS.Auto; }
            set { }
        }

        private ObservableRangeCollection<string> _IntelliZoomCollection = new ObservableRangeCollection<string>();
        private ObservableRangeCollection<string> _SideLookNarrowFocusCollection = new ObservableRangeCollection<string>();

        public virtual int IntelliZoom
        {
            get { return 0; }
            set { }
        }

        public virtual int IntelliZoomMin => 0;

        public virtual int IntelliZoomMax => 11;

        public virtual int IntelliZoom360 => 0;
        public virtual SideLookNarrowFocusHS SideLookNarrowfocus360 => SideLookNarrowFocusHS.Front;

        public virtual void SetSpatial360()
        {
        }

        /// <summary>
        /// A hearing system comes from the manufacturer selected in the SDK manager.
        /// </summary>
        public Manufacturer Manufacturer => BaseSDKManager.Instance?.Manufacturer;

        /// <summary>
        /// ProgramsSdk is read here, in the base constructor, so a subclass must have it non-null
        /// before its own constructor body runs, for example through a field initializer.
        /// </summary>
        protected BaseHearingSystem()
        {
            this.ProgramsSdk.CollectionChanged += this.ProgramsSdk_CollectionChanged;
            this.PersonalPrograms.CollectionChanged += this.ProgramsSdk_CollectionChanged;
        }
    }

    /// <summary>
    /// Bass, middle and treble values, each delegated to its own calculator. A missing calculator
    /// reads as 0 and ignores writes.
    /// </summary>
    public abstract class BassMiddleTrebleVolume : SdkObservableObject
    {
        protected readonly BaseHearingSystem System;
        /// <summary>
        /// Changes to HasMiddle raise a property notification through SetProperty.
        /// </summary>
        private bool _HasMiddle;

        public abstract bool Update(int bass, int middle, int treble);

        internal BassMiddleTrebleVolume(BaseHearingSystem system)
        {
            this.System = system;
        }

        internal virtual BaseBassMiddleTrebleVolumeCalculator BassVolumeCalculator { get; set; }

        internal virtual BaseBassMiddleTrebleVolumeCalculator MiddleVolumeCalculator { get; set; }

        internal virtual BaseBassMiddleTrebleVolumeCalculator TrebleVolumeCalculator { get; set; }

        public override string ToString()
        {
            return string.Format("B{0}M{1}T{2}", this.Bass, this.Middle, this.Treble);
        }

        public virtual bool HasMiddle
        {
            get { return this._HasMiddle; }
            internal set { this.SetProperty(ref this._HasMiddle, value); }
        }

        public virtual int Bass
        {
            get
            {
                return this.BassVolumeCalculator?.GetVolume() ?? 0;
            }
            set
            {
                this.BassVolumeCalculator?.SetVolume(value);
            }
        }

        public virtual int Middle
        {
            get
            {
                return this.MiddleVolumeCalculator?.GetVolume() ?? 0;
            }
            set
            {
                this.MiddleVolumeCalculator?.SetVolume(value);
            }
        }

        public virtual int Treble
        {
            get
            {
                return this.TrebleVolumeCalculator?.GetVolume() ?? 0;
            }
            set
            {
                this.TrebleVolumeCalculator?.SetVolume(value);
            }
        }

        public virtual int Max
        {
            get
            {
                // Max and Min come from the bass calculator only; the middle and treble ranges are
                // assumed to match it.
                return this.BassVolumeCalculator?.CombinedMaxVolume ?? 0;
            }
        }

        public virtual int Min
        {
            get
            {
                return this.BassVolumeCalculator?.NormalizedMinVolume ?? 0;
            }
        }

        /// <summary>
        /// Clamps 0 into the range Min to Max. For example, Min -6 and Max 6 give 0, Min 2 and Max
        /// 10 give 2, and Min -10 and Max -2 give -2.
        /// </summary>
        public virtual int DefaultValue => Math.Min(Math.Max(0, this.Min), this.Max);

        /// <summary>
        /// Writes only the bands that differ from the default. Each notification is raised here
        /// because the band setters do not raise one themselves.
        /// </summary>
        public virtual void Reset()
        {
            var valueToUse = this.DefaultValue;
            if (this.Bass != valueToUse)
            {
                this.Bass = valueToUse;
                this.RaisePropertyChanged(nameof(this.Bass));
            }
            if (this.Middle != valueToUse)
            {
                this.Middle = valueToUse;
                this.RaisePropertyChanged(nameof(this.Middle));
            }
            if (this.Treble != valueToUse)
            {
                this.Treble = valueToUse;
                this.RaisePropertyChanged(nameof(this.Treble));
            }
        }
    }

    /// <summary>
    /// Has no hearing system and no calculators, so every band reads 0 and writes have no effect.
    /// </summary>
    public class EmptyBassMiddleTrebleVolume : BassMiddleTrebleVolume
    {
        internal EmptyBassMiddleTrebleVolume(): base(null)
        {

        }

        /// <summary>
        /// Always reports that no update was applied.
        /// </summary>
        public override bool Update(int bass, int middle, int treble)
        {
            // Nothing to do since it's empty
            return false;
        }
    }

    /// <summary>
    /// Single balance value delegated to one calculator. Without a calculator it reads 0 and writes
    /// are ignored.
    /// </summary>
    public class BalanceVolume
    {
        protected readonly BaseHearingSystem System;

        internal BalanceVolume(BaseHearingSystem system)
        {
            this.System = system;
        }

        internal virtual BaseBalanceVolumeCalculator VolumeCalculator { get; set; }

        public virtual int Value
        {
            get
            {
                return this.VolumeCalculator?.GetVolume() ?? 0;
            }
            set
            {
                this.VolumeCalculator?.SetVolume(value);
            }
        }

        public virtual int Max
        {
            get
            {
                return this.VolumeCalculator?.CombinedMaxVolume ?? 0;
            }
        }
    }

    // PersonalPrograms

    public class PersonalProgram : IProgram, IComparable<IProgram>, IEquatable<IProgram>, ISelectableProgram
    {
        /// <summary>
        /// Once set by Delete, Update stops writing to storage. This keeps the Deselect triggered
        /// during Delete from saving the entry again.
        /// </summary>
        private bool HasBeenDeleted;

        /// <summary>
        /// Uses the given clone as-is and flags the base program as having a personal program.
        /// Create makes its own copy with a new key instead.
        /// </summary>
        internal PersonalProgram(IHearingSystem system, BaseProgram baseProgram, ReadOnlyProgram clone)
        {
            this.BaseProgram = baseProgram;
            this.BaseProgram.HasPersonalProgram = true;
            this.System = system;
            this.Clone = clone;
        }

        internal IHearingSystem System { get; set; }

        public BaseProgram BaseProgram { get; set; }

        public int CompareTo(IProgram other)
        {
            // Equal programs compare as 0; all others are ordered by name using ordinal,
            // case-insensitive comparison.
            if (Equals(other))
                return 0;

            return String.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only personal programs can be equal, and only when their clones share a UniqueKey. A
        /// base program never equals a personal program.
        /// </summary>
        public bool Equals(IProgram other)
        {
            if (other == null)
                return false;

            var otherPersonalProgram = other as PersonalProgram;
            if (otherPersonalProgram == null)
                return false;

            return this.Clone.UniqueKey == otherPersonalProgram.Clone.UniqueKey;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IProgram);
        }

        public override int GetHashCode()
        {
            // Hashes the same UniqueKey that Equals compares, so equal programs share a hash code.
            return this.Clone.UniqueKey.GetHashCode();
        }

        public string Name
        {
            get { return this.Clone?.Name; }
            set
            {
                // No clone, or an unchanged name, means nothing is stored or announced.
                if (Clone == null || Clone?.Name == value)
                    return;
                this.Clone.Name = value;

                // Saves the rename and then raises ActiveProgram on the system, even when this
                // program is not the active one.
                this.Update();
                (this.System as BaseHearingSystem).RaisePropertyChanged(nameof(this.System.ActiveProgram));
            }
        }

        public bool IsPersonalProgram => true;

        internal ReadOnlyProgram Clone { get; set; }

        void ISelectableProgram.Select()
        {
            if (this.Clone == null)
                return;
            // Remembers this program's key, so a later rebuild of the device program list can
            // select it again.
            PersonalProgramsStorage.RememberSelectedPersonalProgram(this);
            this.BaseProgram.NeedsRefreshFromClone = true;
            // Marks the base program for refresh and pushes the clone's stored settings onto it.
            this.Clone.UpdateBaseProgram(this.System, this);
        }

        void ISelectableProgram.Deselect()
        {
            // Clears the remembered selection and saves. This runs while the program is still
            // active, so Update stores a full snapshot.
            PersonalProgramsStorage.ForgetSelectedPersonalProgram();
            Update();
        }

        // Delegated to BaseProgram
        public override string ToString()
        {
            return $"{ProgramType} - {Name}";
        }

        public int Id => this.BaseProgram.Id;

        public ProgramType ProgramType => this.BaseProgram.ProgramType;

        public bool IsAutoProgram => this.BaseProgram.IsAutoProgram;

        public bool HasStreamer => this.BaseProgram.HasStreamer;

        public bool HasSpeechFocus => this.BaseProgram.HasSpeechFocus;

        public bool HasBassMiddleTreble => this.BaseProgram.HasBassMiddleTreble;

        public bool HasWindReduction => this.BaseProgram.HasWindReduction;

        public bool HasNoiseReduction => this.BaseProgram.HasNoiseReduction;

        public bool HasBalance => this.BaseProgram.HasBalance;

        public Dictionary<FeatureType, IFeature> Features => this.BaseProgram.Features;

        public BalanceVolume BalanceVolume => this.BaseProgram.BalanceVolume;

        public BassMiddleTrebleVolume BassMiddleTrebleVolume => this.BaseProgram.BassMiddleTrebleVolume;

        public bool HasSpatialConfigurator => this.BaseProgram.HasSpatialConfigurator;

        public bool IsBassTrebleLinked => this.BaseProgram.IsBassTrebleLinked;

        public IFeature GetFeature(FeatureType name)
        {
            return this.BaseProgram.GetFeature(name);
        }

        public bool HasFeature(FeatureType name)
        {
            return this.BaseProgram.HasFeature(name);
        }

        internal static PersonalProgram Create(IHearingSystem system, BaseProgram baseProgram, ReadOnlyProgram clone)
        {
            // The initializer replaces the clone set in the constructor with a copy. The caller's
            // ReadOnlyProgram is therefore never stored or re-keyed.
            var result = new PersonalProgram(system, baseProgram, clone) { Clone = new ReadOnlyProgram(clone) };
            // A new GUID key makes the copy a separate storage entry from its source.
            result.Clone.UniqueKey = Guid.NewGuid().ToString();
            PersonalProgramsStorage.CreateOrUpdate(result.Clone);
            return result;
        }
        internal void Update()
        {
            // A deleted program is never written back to storage.
            if (this.HasBeenDeleted)
                return;
            // Only the active program has its current settings captured. The snapshot gets the old
            // UniqueKey back so it replaces the same stored entry.
            if (this.Equals(this.System.ActiveProgram))
            {
                var uniqueKey = this.Clone.UniqueKey;
                this.Clone = this.CreateSnapshot();
                this.Clone.UniqueKey = uniqueKey;
            }
            else
            {
                this.Clone.Name = this.Name;
            }
            // Replaces any stored entry with the same UniqueKey.
            PersonalProgramsStorage.CreateOrUpdate(this.Clone);
        }
        /// <summary>
        /// Removes the stored entry, blocks further saves, and switches the device back to the base
        /// program. The entry with the same key is then removed from PersonalPrograms, which
        /// rebuilds the merged list.
        /// </summary>
        public void Delete()
        {
            PersonalProgramsStorage.Delete(this.Clone);
            this.HasBeenDeleted = true;
            this.System.ActiveProgram = this.BaseProgram;

            var newCollection =
                (this.System as BaseHearingSystem).PersonalPrograms.FirstOrDefault(x => x?.Clone?.UniqueKey != null &&
                x.Clone.UniqueKey == this.Clone.UniqueKey);
            (this.System as BaseHearingSystem).PersonalPrograms.Remove(newCollection);
        }
    }

    internal static class InternalProgramUniqueId
    {
        /// <summary>
        /// Concatenates the Id and the ProgramType name, so Id 12 with type X gives "12X". It
        /// matches a stored personal program to its device base program across sessions.
        /// </summary>
        internal static string GetBaseProgramKey(this IProgram program)
        {
            return program.Id.ToString() + program.ProgramType.ToString();
        }
    }

    /// <summary>
    /// Every method does a full read-modify-write of one JSON list under a single storage key. With
    /// no storage handler, reads return nothing and saves are skipped.
    /// </summary>
    internal class PersonalProgramsStorage : List<ReadOnlyProgram>
    {
        public static void Delete(ReadOnlyProgram clone)
        {
            var allIntermediate = PersonalProgramsStorage.RetrieveFromStorage();
            // Removes every entry with the clone's key; an unknown key leaves the list unchanged.
            allIntermediate.RemoveAll(program => program.UniqueKey == clone.UniqueKey);
            PersonalProgramsStorage.SaveInStorage(allIntermediate);
        }

        public static void CreateOrUpdate(ReadOnlyProgram clone)
        {
            var allIntermediate = PersonalProgramsStorage.RetrieveFromStorage();
            // An update removes the old entry and appends the new one, so the updated entry moves
            // to the end of the stored list.
            allIntermediate.RemoveAll(program => program.UniqueKey == clone.UniqueKey);
            allIntermediate.Add(clone);

            PersonalProgramsStorage.SaveInStorage(allIntermediate);
        }

        public static PersonalProgramsStorage RetrieveFromStorage()
        {
            var savedProgramsSerialized = BaseSDKManager.Instance.KeyValueStorageHandler?.Load("SdkManager_PersonalPrograms");
            // A missing, empty or whitespace value means no personal programs.
            if (string.IsNullOrWhiteSpace(savedProgramsSerialized))
                return new PersonalProgramsStorage();
            return JsonConvert.DeserializeObject<PersonalProgramsStorage>(savedProgramsSerialized);
        }

        private static void SaveInStorage(PersonalProgramsStorage savedPrograms)
        {
            var savedProgramsSerialized = JsonConvert.SerializeObject(savedPrograms);
            BaseSDKManager.Instance.KeyValueStorageHandler?.Save("SdkManager_PersonalPrograms", savedProgramsSerialized);
        }

        public static void ClearAll()
        {
            // Clears both the stored programs and the remembered selection.
            BaseSDKManager.Instance.KeyValueStorageHandler?.Save("SdkManager_PersonalPrograms", null);
            ForgetSelectedPersonalProgram();
        }

        public static void RememberSelectedPersonalProgram(PersonalProgram personalProgram)
        {
            // A null program or clone saves null, which clears the remembered selection.
            BaseSDKManager.Instance.KeyValueStorageHandler?.Save("SdkManager_SelectedPersonalProgram", personalProgram?.Clone?.UniqueKey);
        }

        public static void ForgetSelectedPersonalProgram()
        {
            BaseSDKManager.Instance.KeyValueStorageHandler?.Save("SdkManager_SelectedPersonalProgram", null);
        }

        public static string LastSelectedPersonalProgram()
        {
            // Returns null when nothing is stored or no storage handler exists.
            return BaseSDKManager.Instance.KeyValueStorageHandler?.Load("SdkManager_SelectedPersonalProgram");
        }
    }
}
