namespace Telriria.AdobeAnalytics.Request
{
    /// <summary>
    /// Search-tool block of the analytics context; no screen fills it yet, so it stays out of the JSON.
    /// </summary>
    public class SearchTool
    {
    }

    /// <summary>
    /// Filter-tool block of the analytics context; no screen fills it yet.
    /// </summary>
    public class FilterTool
    {
    }

    /// <summary>
    /// Hearing-test block of the analytics context; no screen fills it yet.
    /// </summary>
    public class HearingTest
    {
    }
}
