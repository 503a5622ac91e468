/*
 * Deserialized description of one service: name, UUID text, an HTML description and its
 * characteristics. The three lookups scan Characteristics in list order and return the first match
 * or null.
 */
namespace BLE.GATT {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class GATTServiceDescription {
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "uuid")]
        public string UUID { get; set; }

        [XmlElement(ElementName = "description")]
        public GattHTMLDescription Description { get; set; }

        [XmlElement(ElementName = "characteristic")]
        public List<GATTCharacteristic> Characteristics { get; set; }

        public GATTCharacteristic LookupCharacteristicsByRefName(string refName)
        {
            foreach (GATTCharacteristic characteristics in Characteristics)
            {
                // refName must not be null, since Equals is called on it; the match is ordinal and
                // case-sensitive.
                if (refName.Equals(characteristics.RefName))
                {
                    return characteristics;
                }
            }
            return null;
        }

        public GATTCharacteristic LookupCharacteristicsByUUID(Guid uuid)
        {
            foreach (GATTCharacteristic characteristics in Characteristics)
            {
                // Each characteristic's UUID string is parsed anew on every call; a string not in
                // a Guid format makes the lookup throw rather than skip that entry.
                if (uuid.Equals(new Guid(characteristics.UUID)))
                {
                    return characteristics;
                }
            }
            return null;
        }

        public GATTCharacteristic LookupCharacteristicsByHandle(int handle)
        {
            foreach (GATTCharacteristic characteristics in Characteristics)
            {
                if (handle == characteristics.Handle)
                {
                    return characteristics;
                }
            }
            return null;
        }
    }
}
