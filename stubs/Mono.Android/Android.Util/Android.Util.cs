// Stand-in for Android.Util (Mono.Android): DisplayMetrics, only as the type callers pass, and Pair.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
    }

    public class Pair : Java.Lang.Object
    {
        public Pair(Java.Lang.Object first, Java.Lang.Object second)
        {
            First = first;
            Second = second;
        }

        public Java.Lang.Object First { get; }
        public Java.Lang.Object Second { get; }
    }
}
