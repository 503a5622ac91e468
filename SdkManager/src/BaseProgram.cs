namespace SdkManager
{
    using Mvvm;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Equality and hashing use Id alone, while ordering uses Name.
    /// </summary>
    public abstract class BaseProgram : SdkObservableObject, IProgram, IComparable<IProgram>, IEquatable<IProgram>, ISelectableProgram, IEquatable<BaseProgram>
    {
        public abstract string Name { get; }
        public abstract int Id { get; }
        public abstract ProgramType ProgramType { get; }
        public abstract Dictionary<FeatureType, IFeature> Features { get; }

        internal IHearingSystem System { get; set; }

        protected BaseProgram(IHearingSystem system)
        {
            System = system;
        }

        /// <summary>
        /// To know if it is an AutoProgram.
        /// </summary>
        public virtual bool IsAutoProgram => false;

        /// <summary>
        /// To know if this program has Streamer.
        /// </summary>
        public virtual bool HasStreamer
        {
            get { return false; }
            protected set { }
        }

        /// <summary>
        /// To know if this program contains the Speech focus.
        /// </summary>
        public virtual bool HasSpeechFocus => HasFeature(FeatureType.HearingDirection);

        /// <summary>
        /// To know if this program uses bass, middle and treble or basic and treble volume - legacy.
        /// </summary>
        public virtual bool HasBassMiddleTreble => false;

        /// <summary>
        /// To know if bass and treble are linked.
        /// </summary>
        public virtual bool IsBassTrebleLinked => false;

        /// <summary>
        /// To know if this program includes wind reduction.
        /// </summary>
        public virtual bool HasWindReduction => HasFeature(FeatureType.WindReduction);

        /// <summary>
        /// To know if this program contains the balance to play louder on one of the headsets - in dB.
        /// </summary>
        public virtual bool HasBalance => false;

        /// <summary>
        /// To know if this HearingSystem can be noise reduced
        /// </summary>
        public virtual bool HasNoiseReduction => HasFeature(FeatureType.NoiseReduction);

        /// <summary>
        /// The program balance to play louder on one of the head sets. This balance is in dB.
        /// 5 means balance to the right.
        /// -4 means balance to the left.
        /// </summary>
        private BalanceVolume _BalanceVolume;

        /// <summary>
        /// Lazily created as an empty balance for programs that don't override it.
        /// </summary>
        public virtual BalanceVolume BalanceVolume => _BalanceVolume ?? (_BalanceVolume = new BalanceVolume(null));

        public IFeature GetFeature(FeatureType name)
        {
            if (!HasFeature(name))
                return null;

            return Features[name];
        }

        public virtual bool HasFeature(FeatureType name)
        {
            return Features != null && Features.ContainsKey(name);
        }

        private BassMiddleTrebleVolume _BassMiddleTrebleVolume;

        public virtual BassMiddleTrebleVolume BassMiddleTrebleVolume =>
            _BassMiddleTrebleVolume ?? (_BassMiddleTrebleVolume = new EmptyBassMiddleTrebleVolume());

        public override string ToString()
        {
            return $"{ProgramType} - {Name}";
        }

        /// <summary>
        /// Equal Ids compare as 0; otherwise Name is compared case-insensitively, so two different
        /// Ids with the same name also give 0.
        /// </summary>
        public int CompareTo(IProgram other)
        {
            if(Equals(other))
                return 0;

            // other is dereferenced without a null check.
            return String.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public bool Equals(BaseProgram other)
        {
            if (other == null)
                return false;

            return Id.Equals(other.Id);
        }

        public bool Equals(IProgram other)
        {
            if (other == null)
                return false;

            var baseProgram = other as BaseProgram;

            // A non-BaseProgram IProgram becomes null here and is never equal.
            return Equals(baseProgram);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IProgram);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public virtual bool HasSpatialConfigurator => false;

        /// <summary>
        /// Restores the program from the snapshot taken on Deselect, only when a refresh is pending
        /// and a snapshot exists.
        /// </summary>
        void ISelectableProgram.Select()
        {
            if (!NeedsRefreshFromClone || Clone == null)
                return;

            // Forgets the selected personal program before the base program is rebuilt from its
            // snapshot.
            PersonalProgramsStorage.ForgetSelectedPersonalProgram();
            NeedsRefreshFromClone = false;

            Clone.UpdateBaseProgram(System, this);
        }

        void ISelectableProgram.Deselect()
        {
            // Snapshots the current settings on leaving, so Select can restore them later.
            Clone = this.CreateSnapshot();
        }

        #region PersonalProgram

        internal virtual ReadOnlyProgram Clone { get; set; }

        internal virtual bool NeedsRefreshFromClone { get; set; }

        internal virtual bool HasPersonalProgram { get; set; }

        public virtual bool IsPersonalProgram => false;

        public IProgram SaveAsNewPersonalProgram(string personalProgramName)
        {
            ReadOnlyProgram readOnlyProgram;
            // When this is not the active program, the snapshot from Deselect is renamed and used,
            // so Clone must exist here.
            if (!Equals(System.ActiveProgram))
            {
                readOnlyProgram = Clone;
                readOnlyProgram.Name = personalProgramName;
            }
            else
                readOnlyProgram = this.CreateSnapshot(personalProgramName);

            var result = PersonalProgram.Create(System, this, readOnlyProgram);

            // Only programs in the system's own list are added to its personal programs.
            if (System.Programs.Contains(this))
                ((System as BaseHearingSystem).PersonalPrograms).Add(result);
            return result;
        }

        #endregion
    }
}
