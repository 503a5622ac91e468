// Stand-in for Android.Widget (Mono.Android): Toast, recorded in the host's list and written to
// the console when shown. No drawing.
using Android.Content;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            lock (Android.Host.HostEnvironment.Toasts)
                Android.Host.HostEnvironment.Toasts.Add(text);
            System.Console.WriteLine("Toast: " + text);
        }
    }
}
