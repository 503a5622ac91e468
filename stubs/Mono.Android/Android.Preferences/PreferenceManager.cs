// Stand-in for Android.Preferences (Mono.Android): the app's default SharedPreferences store.
using Android.Content;

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
            => context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
