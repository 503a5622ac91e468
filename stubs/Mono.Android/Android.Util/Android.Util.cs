// Stand-in for Android.Util (Mono.Android): DisplayMetrics, only as the type callers pass, Pair,
// and IAttributeSet (a layout element's attributes, handed to a view's constructor).
namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeValue(string namespaceUri, string name);
    }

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
