/*
 * Outcome values returned by the IBLECharacteristics Read and Write tasks.
 */
namespace BLE {
    public enum BLEStatusCode {
        SUCCESS,
        FAILED,
        DISCARDED
    }
}
