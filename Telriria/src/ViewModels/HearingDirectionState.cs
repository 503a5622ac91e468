/*
 * Hearing direction settings: narrow, medium, wide, auto, plus default and unknown.
 */
namespace Telriria.ViewModels
{
    public enum HearingDirectionState
    {
        Default,
        Narrow,
        Medium,
        Wide,
        Auto,
        Unknown
    }
}
