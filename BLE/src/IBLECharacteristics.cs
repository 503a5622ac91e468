/*
 * Contract for one GATT characteristic: identity, last Data, property flags, descriptors and a
 * change event. Read and Write report a BLEStatusCode, and the second Write overload takes a
 * DataToWrite callback for the bytes.
 */
namespace BLE {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IBLECharacteristics {
        IBLEService Service { get; }
        Guid UUID { get; }
        string Name { get; }
        Byte[] Data { get; }
        BLEProperty Properties { get; }

        event CharacteristicChanged OnCharacteristicChanged;

        List<IBLEDescriptor> Descriptors { get; }

        Task<BLEStatusCode> Write(Byte[] data, bool reliable = false);
        
        Task<BLEStatusCode> Write(DataToWrite dateSource, bool reliable = false);

        Task<BLEStatusCode> Read();

        Task<List<IBLEDescriptor>> DiscoverDescriptors();
    }
}
