/*
 * Caches the characteristics of one service on a remote device. DiscoverCharacteristics sends the
 * manager a request for only the UUIDs not yet cached, then blocks a worker thread on a wait
 * handle. When the reply arrives, the manager passes its payload to
 * OnCharacteristicsDiscoveryCompleted, which adds new entries and sets that handle. Disconnected
 * sets the handle too, so a waiting discovery returns early, and forwards the disconnect to each
 * cached characteristic.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BLE.Remote
{
    /// <summary>
    /// Remote peripheral client service representation.
    /// </summary>
    internal class RemoteBLEService : IBLEService
    {
        /// <summary>
        /// Only grows: entries are added during discovery and are never removed in this class.
        /// </summary>
        private List<IBLECharacteristics> characteristics = new List<IBLECharacteristics>();
        /// <summary>
        /// Manual reset, so a reply that arrives between sending the request and starting the wait
        /// keeps the handle signalled and is not lost.
        /// </summary>
        private EventWaitHandle discoverCharacteristicsHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        private RemoteBLEManager manager;
        private RemoteBLEDevice owner;

        /// <summary>
        /// Create a remote service.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="owner"></param>
        /// <param name="serviceUUID"></param>
        internal RemoteBLEService(RemoteBLEManager manager, RemoteBLEDevice owner, Guid serviceUUID)
        {
            this.manager = manager;
            this.owner = owner;
            this.UUID = serviceUUID;
        }

        /// <summary>
        /// Local characteristics cache.
        /// </summary>
        public List<IBLECharacteristics> Characteristics
        {
            get
            {
                return characteristics;
            }
        }

        /// <summary>
        /// The name of the service.
        /// </summary>
        public string Name => UUID.ToString();

        /// <summary>
        /// The unique identifier for the service.
        /// </summary>
        public Guid UUID { get; private set; }

        /// <summary>
        /// Parent device.
        /// </summary>
        public IBLEDevice Device => owner;

        /// <summary>
        /// Used by cache lookup to find cached characteristics.
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private IBLECharacteristics GetCharacteristics(Guid uuid)
        {
            foreach (var characteristic in characteristics)
            {
                if (characteristic.UUID.Equals(uuid))
                {
                    return characteristic;
                }
            }
            return null;
        }

        /// <summary>
        /// Discover all characteristics matching the supplied filter.
        /// </summary>
        /// <param name="characteristicsUUID"></param>
        /// <returns></returns>
        public async Task<List<IBLECharacteristics>> DiscoverCharacteristics(List<Guid> characteristicsUUID = null)
        {
            // A null filter becomes an empty list, which means "every cached characteristic".
            characteristicsUUID = characteristicsUUID ?? new List<Guid>();
            List<Guid> missingCharacteristics = new List<Guid>();
            if (characteristicsUUID != null)
            {
                foreach (Guid characteristicUUID in characteristicsUUID)
                {
                    if (GetCharacteristics(characteristicUUID) == null)
                    {
                        missingCharacteristics.Add(characteristicUUID);
                    }
                }
            }

            // Reset before the request is sent; resetting after it could erase a fast reply's
            // signal and leave the wait running to its timeout.
            discoverCharacteristicsHandle.Reset();

            // Skips the round trip only when a non-empty filter is fully cached. For example, a
            // request for [A, B] with A cached sends [B]; an empty filter still sends an empty
            // request.
            if (characteristicsUUID != null && characteristicsUUID.Count > 0 && missingCharacteristics.Count == 0)
            {
                return MapRequestedToFoundCharacteristics(characteristicsUUID);
            }

            manager.DiscoverCharacteristics(this, missingCharacteristics);

            return await Task.Run(() =>
            {
                // The result of WaitOne is ignored, so a timeout or a disconnect still returns
                // whatever is cached. For [A, B], if B never arrives, the result is just [A].
                discoverCharacteristicsHandle.WaitOne(RemoteSettings.DISCOVER_TIMEOUT);
                return MapRequestedToFoundCharacteristics(characteristicsUUID);
            });
        }

        /// <summary>
        /// Internal method to map requested characteristics to found characteristics.
        /// </summary>
        /// <param name="characteristicsUUID">List of requested characteristics.</param>
        /// <returns>List of found characteristics matching the requested characteristics.</returns>
        private List<IBLECharacteristics> MapRequestedToFoundCharacteristics(List<Guid> characteristicsUUID)
        {
            List<IBLECharacteristics> foundCharacteristics = new List<IBLECharacteristics>();
            // An empty filter returns a copy of the whole cache. Otherwise results follow the
            // filter's order and leave out any UUID that is not cached.
            if (characteristicsUUID == null || characteristicsUUID.Count == 0)
            {
                foundCharacteristics.AddRange(characteristics);
            }
            else
            {
                foreach (Guid characteristicUUID in characteristicsUUID)
                {
                    IBLECharacteristics characteristic = GetCharacteristics(characteristicUUID);
                    if (characteristic != null)
                    {
                        foundCharacteristics.Add(characteristic);
                    }
                }
            }
            return foundCharacteristics;
        }

        /// <summary>
        /// Called when discovering characteristics has finished.
        /// </summary>
        /// <param name="bytes"></param>
        internal void OnCharacteristicsDiscoveryCompleted(byte[] bytes, ref int position)
        {
            // Payload from position: a 4-byte count, then per characteristic a UUID followed by a
            // 4-byte property mask. Position is passed by ref, so the caller's offset moves past
            // the bytes read.
            Int32 numCharacteristics = BitConverter.ToInt32(bytes, position);
            position += 4;

            for (int n = 0; n < numCharacteristics; n++)
            {
                Guid characteristicsUUID = MarshallingUtility.DeserializeUUID(bytes, ref position);
                BLEProperty properties = (BLEProperty)BitConverter.ToInt32(bytes, position);
                position += 4;

                // A UUID that is already cached is skipped, so the existing object and its
                // properties are kept, but its bytes are still consumed.
                if (GetCharacteristics(characteristicsUUID) == null)
                {
                    characteristics.Add(new RemoteBLECharacteristics(manager, owner, this, characteristicsUUID, properties));
                }
            }
            // Set only after every entry has been added, so a woken DiscoverCharacteristics sees
            // the complete list.
            discoverCharacteristicsHandle.Set();
        }

        /// <summary>
        /// Reset all handles and caches.
        /// </summary>
        internal void Disconnected()
        {
            // Releases any discovery that is waiting. Unlike the device, this does not clear the
            // characteristics list.
            discoverCharacteristicsHandle.Set();

            foreach (IBLECharacteristics characteristic in characteristics)
            {
                (characteristic as RemoteBLECharacteristics).Disconnected();
            }
        }
    }
}
