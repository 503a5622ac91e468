/*
 * Custom XML binding for a description element: ReadXml keeps the element's text content as HTML,
 * and WriteXml writes nothing, so serializing back yields an empty element.
 */
namespace BLE.GATT {
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class GattHTMLDescription : IXmlSerializable {
        public string HTML { get; set; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            HTML = reader.ReadElementContentAsString();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // NOP - Not needed
        }

        public XmlSchema GetSchema() {
            return null;
        }
    }
}
