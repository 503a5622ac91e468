/*
 * Lists how hearing aids are present: none, one side only, one missing, or matching.
 */
namespace Taltalin.Sdk
{
    public enum PairStatusEnum
    {
        NoHearingAids,
        SingleLeft,
        SingleRight,
        MissingLeft,
        MissingRight,
        MatchingPair
    }
}
