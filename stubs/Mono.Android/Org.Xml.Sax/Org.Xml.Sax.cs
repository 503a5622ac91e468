// Stand-in for Org.Xml.Sax (Mono.Android): the XML reader type Html's tag handlers are handed.
namespace Org.Xml.Sax
{
    public interface IXMLReader : Android.Runtime.IJavaObject
    {
    }
}
