// Stand-in for Java.Lang.Annotation (Mono.Android): the interface every bound Java annotation extends.
namespace Java.Lang.Annotation
{
    public interface IAnnotation : Android.Runtime.IJavaObject
    {
    }
}
