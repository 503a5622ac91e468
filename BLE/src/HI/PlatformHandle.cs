/*
 * Describes one device handle by its number, UUID, size and allowed operations. The constructor
 * and the setters are internal, so only this assembly creates or changes these values.
 */
using System;

namespace BLE.HI
{
    public class PlatformHandle
    {
        public int Handle { get; internal set; }
        public Guid UUID { get; internal set; }
        public int Size { get; internal set; }
        public PlatformHandleOperation Operations { get; internal set; }

        internal PlatformHandle(int handle, Guid uuid, int size, PlatformHandleOperation operations)
        {
            this.Handle = handle;
            this.UUID = uuid;
            this.Size = size;
            this.Operations = operations;
        }
    }
}
