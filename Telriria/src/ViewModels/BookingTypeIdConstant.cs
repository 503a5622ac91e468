/*
 * String ids for booking types: online booking or call me back.
 */
namespace Telriria.ViewModels
{
    public static class BookingTypeIdConstant
    {
        public const string OnlineBooking = "Online Booking";
        public const string CallMeBack = "Call Me Back";
    }
}
