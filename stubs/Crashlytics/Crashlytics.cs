// Stand-in for the Fabric and Crashlytics bindings: the kit is set up and logs are accepted;
// nothing is reported.
using Android.Content;

namespace Crashlytics
{
    public class Crashlytics : Java.Lang.Object
    {
        public static void HandleManagedExceptions(bool handle) { }

        public static void Log(string msg) { }
    }
}

namespace Fabric
{
    public class Fabric : Java.Lang.Object
    {
        public static Fabric With(Context context, params Java.Lang.Object[] kits) => new Fabric();
    }
}
