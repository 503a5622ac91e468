// Stand-in for Android.Util (Mono.Android): DisplayMetrics, only as the type callers pass.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
    }
}
