namespace Telriria.Models
{
    /// <summary>
    /// Analytics page ids (ADBMobile/ADBMapping.json) of the screens whose place in the stack
    /// decides the booking flow.
    /// </summary>
    public enum ConditionalLogicInfo : long
    {
        Calendar = 24,
        MyAppointment = 36
    }
}
