/*
 * Wraps a native HearingAidPair so single aids can be marked removed without changing the native
 * pair. Left and Right return null for a removed side. PairStatus rewrites a fully assigned status
 * to name the missing side. The implicit conversion hands back the wrapped native pair.
 */
using Com.Belmerex.Sdk.Modules;
using SdkManager;

namespace Belmerex.Sdk
{
    class MyBelmerexPair
    {
        private HearingAidPair OriginalPair { get; set; }
        private bool IsLeftRemoved;
        private bool IsRightRemoved;
        public bool IsEmpty => Left == null && Right == null;
        public HearingAid Left => !IsLeftRemoved ? OriginalPair.Left : null;
        public HearingAid Right => !IsRightRemoved ? OriginalPair.Right : null;
        public PairStatus PairStatus
        {
            get
            {
                var status = OriginalPair.PairStatus.ToEnum();
                // When the native status says both sides are assigned but one side is removed
                // here, the status becomes MissingLeft or MissingRight. Any other status passes
                // through unchanged.
                if(status == PairStatusEnum.LeftAndRightAssigned)
                {
                    if (Left == null)
                        return PairStatus.MissingLeft;
                    if (Right == null)
                        return PairStatus.MissingRight;
                    return PairStatus.MatchingPair;
                }
                return OriginalPair.PairStatus;
            }
        }

        internal MyBelmerexPair(HearingAidPair pair)
        {
            UpdateFromPair(pair);
        }

        public void UpdateFromPair(HearingAidPair pair)
        {
            OriginalPair = pair;
            // Each update resets the removed flags from the new pair, so earlier removals are
            // forgotten.
            IsLeftRemoved = pair.Left == null;
            IsRightRemoved = pair.Right == null;
        }

        public bool RemoveHearingAid(HearingAid hearingAid)
        {
            if (hearingAid.Side == HearingAidSide.Left)
            {
                // Removal requires both a matching side and a matching serial number. An aid on
                // the other side, or with a different serial, returns false and changes nothing.
                if (OriginalPair.Left?.SerialNumber == hearingAid.SerialNumber)
                {
                    IsLeftRemoved = true;
                    return true;
                }
            }

            if(hearingAid.Side == HearingAidSide.Right)
            {
                if (OriginalPair.Right?.SerialNumber == hearingAid.SerialNumber)
                {
                    IsRightRemoved = true;
                    return true;
                }
            }
            return false;
        }

        public static implicit operator HearingAidPair(MyBelmerexPair myBelmerexPair)
        {
            return myBelmerexPair.OriginalPair;
        }
    }
}
