/*
 * Contract for a discovered service: identity, owning device and characteristics;
 * DiscoverCharacteristics takes an optional UUID list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE {
    public interface IBLEService {
        Guid UUID { get; }
        string Name { get;  } 
        IBLEDevice Device { get; }
        List<IBLECharacteristics> Characteristics { get; }
        Task<List<IBLECharacteristics>> DiscoverCharacteristics(List<Guid> characteristicsUUID = null);
    }
}
