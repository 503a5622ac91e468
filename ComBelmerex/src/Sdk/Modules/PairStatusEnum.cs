/*
 * Names eleven pair statuses with explicit values 0 to 10; the zero default, NoHearingAids, comes
 * first.
 */
namespace Com.Belmerex.Sdk.Modules
{
	public enum PairStatusEnum {
		NoHearingAids = 0,
		SingleLeft = 1,
		SingleRight = 2,
		MissingLeft = 3,
		MissingRight = 4,
		MatchingPair = 5,
		Unpaired = 6,
		LeftPaired = 7,
		RightPaired = 8,
		ChildlockActive = 9,
		LeftAndRightAssigned = 10,
	}
}
