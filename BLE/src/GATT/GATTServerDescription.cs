/*
 * Root of a deserialized GATT server description: a name and the services of the server element,
 * which has an empty XML namespace. Each lookup walks the services in document order and returns
 * the first match or null. The characteristic lookups delegate to GATTServiceDescription, so a
 * duplicate ref name, UUID or handle resolves to the service listed first.
 */
namespace BLE.GATT {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "server", Namespace = "")]
    public class GATTServerDescription {
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "service")]
        public List<GATTServiceDescription> Services { get; set; }

        /// <summary>
        /// Name match uses string ==, which is ordinal and case-sensitive.
        /// </summary>
        public GATTServiceDescription LookupServiceByName(string name) {
            foreach (GATTServiceDescription service in Services) {
                if (service.Name == name) {
                    return service;
                }
            }
            return null;
        }

        public GATTCharacteristic LookupCharacteristicsByRefName(string refName)
        {
            foreach (GATTServiceDescription service in Services)
            {
                GATTCharacteristic chc = service.LookupCharacteristicsByRefName(refName);
                if (chc != null)
                {
                    return chc;
                }
            }
            return null;
        }

        public GATTCharacteristic LookupCharacteristicsByUUID(Guid uuid)
        {
            foreach (GATTServiceDescription service in Services)
            {
                GATTCharacteristic chc = service.LookupCharacteristicsByUUID(uuid);
                if (chc != null)
                {
                    return chc;
                }
            }
            return null;
        }

        /// <summary>
        /// Handles are compared as plain ints; for example handle 0 also matches a characteristic
        /// with no handle element, since that property then keeps its default of 0.
        /// </summary>
        public GATTCharacteristic LookupCharacteristicsByHandle(int handle)
        {
            foreach (GATTServiceDescription service in Services)
            {
                GATTCharacteristic chc = service.LookupCharacteristicsByHandle(handle);
                if (chc != null)
                {
                    return chc;
                }
            }
            return null;
        }
    }
}
