// Stand-in for Android.Views.InputMethods (Mono.Android): the keyboard action ids an editor action
// carries, and the input method service, which keeps whether the soft keyboard is shown.
namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
    }

    [System.Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [System.Flags]
    public enum ShowFlags
    {
        None = 0,
        Implicit = 1,
        Forced = 2,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>Whether the soft keyboard is up.</summary>
        public bool IsKeyboardShown { get; private set; }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            view.RequestFocus();
            IsKeyboardShown = true;
            return true;
        }

        /// <summary>False when the token is no window's or the keyboard is already down.</summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            if (windowToken == null || !IsKeyboardShown)
                return false;
            IsKeyboardShown = false;
            return true;
        }
    }
}
