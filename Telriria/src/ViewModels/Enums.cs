/*
 * View-model enums for pressed button, calendar status and item type, and cancel choice; the
 * uint-backed ones start at an explicit 0, so EndOfCalendar is 5 in CalendarDisplayStatus but 1 in
 * CalendarItemType.
 */
namespace Telriria.ViewModels
{
    public enum ButtonPressed
	{
	    First, 
        Second, 
        Third
	}

    public enum CalendarDisplayStatus : uint
    {
        NotDetermined = 0,
        AvailabilityPresentToday,
        NoAvailabilityLongPeriod,
        NoAvailabilityOneDayWithNextAvailability,
        NoAvailabilityOneDayWithoutNextAvailability,
        EndOfCalendar
    }

    public enum CalendarItemType : uint
    {
        Day = 0,
        EndOfCalendar,
        Filler
    }

    public enum CancelConfirmationChoice : uint
    {
        Cancel = 0,
        CancelBookAnother
    }
}
