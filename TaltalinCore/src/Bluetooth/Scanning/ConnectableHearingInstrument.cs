/*
 * Describes a hearing instrument found while scanning: its ear side, identifiers, name, partner
 * id, serial number, brand, model and the underlying BLE device it came from.
 */
using System;
using Plugin.BLE.Abstractions.Contracts;
using Taltalin.Core.Utils;
using Foundation.Core.BusinessLayer.Logger;
using Taltalin.Core.Common;
using Taltalin.Core.Devices;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Bluetooth.Scanning
{
    internal class ConnectableHearingInstrument
    {
        public EnumEarSide EarSide { get; set; }
        public Guid Guid { get; set; }
        public string HiId { get; set; }
        public string HiName { get; set; }
        public int Id { get; set; }
        public string PartnerHiId { get; set; }
        public string SerialNumber { get; set; }
        public HearingAidBrand Brand { get; set; }
        public string ModelNumber { get; set; }
        internal IDevice InternalDevice { get; set; }

        /// <summary>
        /// Two instances count as equal when their Guid values match, whatever the other properties
        /// hold; null or an object of any other type compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var hi = obj as ConnectableHearingInstrument;
            if (hi == null) return false;
            return hi.Guid.Equals(this.Guid);
        }
    }
}
