/*
 * Wraps one Android GATT service and its characteristics for the device. The constructor builds a
 * wrapper for each Android characteristic, keyed by UUID, so DiscoverCharacteristics only filters
 * the stored set and completes synchronously. Disconnected passes the disconnection down to every
 * characteristic, which releases their pending reads and writes.
 */
using Android.Bluetooth;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.Droid
{
    class BLEDroidService : IBLEService
    {
        BluetoothGattService service;
        BLEDroidDevice owner;
        Dictionary<Guid, BLEDroidCharacteristics> characteristics = new Dictionary<Guid, BLEDroidCharacteristics>();

        public BLEDroidService(BLEDroidDevice owner, BluetoothGattService service)
        {
            this.owner = owner;
            this.service = service;
            foreach (var temp in service.Characteristics)
            {
                var c = new BLEDroidCharacteristics(owner, this, temp);
                // When characteristics share a UUID, only the first is kept and the later ones
                // cannot be found by lookup.
                if (!characteristics.ContainsKey(c.UUID))
                {
                    characteristics.Add(c.UUID, c);
                }
            }
        }
        public Task<List<IBLECharacteristics>> DiscoverCharacteristics(List<Guid> characteristicsUUID)
        {
            // A null or empty filter returns every characteristic; otherwise results follow the
            // requested order and unknown UUIDs are left out.
            if (characteristicsUUID == null || characteristicsUUID.Count == 0)
            {
                return Task.FromResult<List<IBLECharacteristics>>(new List<IBLECharacteristics>(characteristics.Values));
            }
            else
            {
                List<IBLECharacteristics> ret = new List<IBLECharacteristics>();
                foreach (var uuid in characteristicsUUID)
                {
                    if (characteristics.TryGetValue(uuid, out BLEDroidCharacteristics ser))
                    {
                        ret.Add(ser);
                    }
                }
                return Task.FromResult(ret);
            }
        }
        public Guid UUID { get { return Guid.Parse(service.Uuid.ToString()); } }  // Use Android to generate guid
        public string Name { get { return UUID.ToString(); } }
        public IBLEDevice Device { get { return owner; } }
        public List<IBLECharacteristics> Characteristics { get { return new List<IBLECharacteristics>(characteristics.Values); } }
        internal void Disconnected()
        {
            foreach (var ch in characteristics.Values)
            {
                ch.Disconnected();
            }
            // The device removes this wrapper from its service table at the same time, and a later
            // discovery builds new wrappers.
            characteristics = null;
        }
    }
}
