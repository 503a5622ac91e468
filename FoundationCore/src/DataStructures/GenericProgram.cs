namespace Foundation.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// Listening situations a generic program is set up for by its iZoom value.
    /// </summary>
    public enum GenericProgram
    {
        RESTAURANT = 0,
        OUTDOOR,
        GROUP_SETTING
    }
}
