namespace Telriria.AdobeAnalytics.Request
{
    /// <summary>
    /// Analytics page ids (the "id" of ADBMobile/ADBMapping.json) that the context data looks for.
    /// </summary>
    public enum PageIds : long
    {
        ControlCenter = 10,
        PersonalProgram = 11
    }
}
