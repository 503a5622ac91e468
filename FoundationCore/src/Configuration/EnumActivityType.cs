namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// Physical activity of the user as reported by activity detection.
    /// </summary>
    public enum EnumActivityType
    {
        UNKNOWN = 0,
        STILL
    }
}
