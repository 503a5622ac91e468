/*
 * Shows a message as a long Android toast, using the application context rather than an activity.
 */
using Android.Content;
using Android.Widget;

namespace Telriria.Helpers
{
   public static class Toaster
    {
        public static void Show(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }
    }
}
