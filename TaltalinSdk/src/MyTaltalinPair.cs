/*
 * Tracks one hearing system together with a "removed" flag for each side, so callers can hide a
 * left or right aid without changing the underlying HearingSystem. UpdateFromPair replaces the
 * wrapped system and recomputes both flags from which sides are present. RemoveHearingAid only
 * ever sets a flag. Left, Right, IsEmpty and PairStatus all read through those flags, while the
 * implicit conversion hands back the unmodified original system.
 */
namespace Taltalin.Sdk
{
    using Taltalin.Core.Devices;

    internal class MyTaltalinPair
    {
        /// <summary>
        /// True hides the left aid from Left even when OriginalPair still holds one.
        /// </summary>
        private bool IsLeftRemoved;
        private bool IsRightRemoved;

        internal MyTaltalinPair(HearingSystem pair)
        {
            this.UpdateFromPair(pair);
        }

        public void UpdateFromPair(HearingSystem pair)
        {
            this.OriginalPair = pair;
            this.IsLeftRemoved = pair.LeftHearingAid == null;
            this.IsRightRemoved = pair.RightHearingAid == null;
        }

        /// <summary>
        /// Marks a side removed only when the aid's side matches and its serial number equals the
        /// serial of the aid stored on that side. A mismatched serial or an absent aid on that side
        /// returns false and changes nothing.
        /// </summary>
        public bool RemoveHearingAid(HearingAid hearingAid)
        {
            if (hearingAid.Side == EarSide.Left)
            {
                if (this.OriginalPair.LeftHearingAid?.SerialNumber == hearingAid.SerialNumber)
                {
                    this.IsLeftRemoved = true;
                    return true;
                }
            }

            if (hearingAid.Side == EarSide.Right)
            {
                if (this.OriginalPair.RightHearingAid?.SerialNumber == hearingAid.SerialNumber)
                {
                    this.IsRightRemoved = true;
                    return true;
                }
            }

            return false;
        }

        internal HearingSystem OriginalPair { get; set; }

        public bool IsEmpty => this.Left == null && this.Right == null;

        public HearingAid Left => this.IsLeftRemoved ? null : this.OriginalPair.LeftHearingAid;

        public HearingAid Right => this.IsRightRemoved ? null : this.OriginalPair.RightHearingAid;

        public PairStatusEnum PairStatus
        {
            get
            {
                // The removal flags matter only for a coupled pair. With both sides removed, the
                // left check wins and MissingLeft is reported. Single-ear states ignore the flags,
                // and any other coupled state falls through to NoHearingAids.
                switch (this.OriginalPair.Configuration.CoupledState)
                {
                    case Coupled.Pair:
                        if (this.Left == null)
                        {
                            return PairStatusEnum.MissingLeft;
                        }

                        if (this.Right == null)
                        {
                            return PairStatusEnum.MissingRight;
                        }

                        return PairStatusEnum.MatchingPair;

                    case Coupled.LeftEar:
                        return PairStatusEnum.SingleLeft;

                    case Coupled.RightEar:
                        return PairStatusEnum.SingleRight;
                }

                return PairStatusEnum.NoHearingAids;
            }
        }


        /// <summary>
        /// Returns OriginalPair as is, so sides hidden by RemoveHearingAid are still present in the
        /// result.
        /// </summary>
        public static implicit operator HearingSystem(MyTaltalinPair myPair)
        {
            return myPair.OriginalPair;
        }
    }
}
