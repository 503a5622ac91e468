/*
 * Simple data holders for a dump of a device: HIContent groups services, and each service lists
 * its properties with raw bytes and a text form.
 */
using System.Collections.Generic;

namespace BLE.Content
{
    public class ServiceContent
    {
        public string Name { get; set; }
        public string UUID { get; set; }
        /// <summary>
        /// The list starts empty, not null, so items can be added straight away.
        /// </summary>
        public List<PropertyContent> Properties { get; set; } = new List<PropertyContent>();
    }

    public class PropertyContent
    {
        public int Handle { get; set; }
        public string Name { get; set; }
        public string UUID { get; set; }
        public byte[] Value { get; set; }
        public string Content { get; set; }
    }

    public class HIContent
    {
        public BLE.HI.TrustedBondInformation boundInformation { get; set; }
        public List<ServiceContent> Services { get; set; } = new List<ServiceContent>();
    }
}
