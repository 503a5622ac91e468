/*
 * String ids for booking flows; the values are phrases with spaces, unlike the member names.
 */
namespace Telriria.ViewModels
{
    public static class BookingFlowTypeIdConstant
    {
		public const string MyAppointmentFlow = "My Appointments Flow";
		public const string BookAnAppointmentFlow = "Book An Appointment Flow";
		public const string StoreLocatorFlow = "Store Locator Flow";
    }
}
