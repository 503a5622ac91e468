/*
 * XML-bound description of one characteristic, filled by XmlSerializer from a service's
 * characteristic elements. Service carries no XmlElement name and is set by
 * GATTDescriptionManager.Load after deserialization, which links each characteristic back to its
 * owning service.
 */
namespace BLE.GATT {
    using System.Xml.Serialization;

    public class GATTCharacteristic {
        public GATTServiceDescription Service { get; set; }

        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "ref-name")]
        public string RefName;

        /// <summary>
        /// Kept as text; GATTServiceDescription.LookupCharacteristicsByUUID parses it with new Guid
        /// on every lookup, so it must be in a Guid format.
        /// </summary>
        [XmlElement(ElementName = "uuid")]
        public string UUID { get; set; }

        [XmlElement(ElementName = "p6-impl")]
        public string P6Impl;

        [XmlElement(ElementName = "p5-impl")]
        public string P5Impl;

        [XmlElement(ElementName = "p4-impl")]
        public string P4Impl;

        private string assemblyName;
        
        [XmlElement(ElementName = "handle")]
        public int Handle { get; set; }

        [XmlElement(ElementName = "read")]
        public bool Readable { get; set; }
        
        [XmlElement(ElementName = "write")]
        public bool Writable { get; set; }

        [XmlElement(ElementName = "notify")]
        public bool Notifying { get; set; }

        [XmlElement(ElementName = "private")]
        public bool Private { get; set; }
        
        [XmlElement(ElementName = "type")]
        public string DataType { get; set; }
        
        [XmlElement(ElementName = "trusted")]
        public bool TrustedBondRequired { get; set; }
        
        [XmlElement(ElementName = "auto")]
        public bool AutoUpdated { get; set; }
        
        [XmlElement(ElementName = "size")]
        public int Size { get; set; }
        
        [XmlElement(ElementName = "safe-write")]
        public bool SafeWrite { get; set; }

        /// <summary>
        /// Falls back to RefName until a value is set; setting null brings the fallback back.
        /// </summary>
        public string AssemblyName { get { return assemblyName == null ? RefName : assemblyName; } 
            set {
                this.assemblyName = value;}

        }
    }
}
