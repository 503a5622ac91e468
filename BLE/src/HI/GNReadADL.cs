/*
 * Retrieves an advanced data log, which the device delivers as a series of notifications after a
 * 0x01 command. The first Read attaches CollectADL to property changes. InternalRead then writes
 * the command and waits on adlRead.Delay(6000). CollectADL reassembles the chunks into one buffer
 * and calls Continue once the declared length is reached. A disconnect interrupts the wait, and a
 * second retrieval started while one is running throws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.HI
{
    public class GNReadADL : PlatformProperty
    {
        /// <summary>
        /// Taken from bytes 2 and 3 of the first chunk, low byte first.
        /// </summary>
        public ushort Timestamp { get; internal set; }
        private DelayWait adlRead;

        private int pointer = 0;
        private byte[] adl;
        private bool initialized = false;
        private bool succeeded = false;

        private bool ongoing = false;

        public override Task Initialize(IHIPlatform platform, string name, Guid uuid = new Guid())
        {
            adlRead = new DelayWait(platform.Device);
            return base.Initialize(platform, name, uuid);
        }

        public override async Task<byte[]> Read()
        {
            // The initialized flag ensures CollectADL is attached only once, however many times
            // Read is called.
            if (!initialized)
            {
                initialized = true;
                OnPropertyChanged += CollectADL;
            }

            return await base.Read();
        }

        public async override Task<byte[]> InternalRead()
        {
            if (!ongoing)
            {
                ongoing = true;
                pointer = 0;
                try
                {
                    succeeded = false;
                    // succeeded is cleared before the command is sent, so only chunks that arrive
                    // after this call can mark the read complete.
                    await InternalWrite(new byte[] { 0x01 });
                    await adlRead.Delay(6000);
                    // Only CollectADL sets succeeded, after assembling a complete log. A delay
                    // that ends without it, through timeout or interruption, raises this
                    // exception.
                    if (!succeeded)
                        throw new BLEDeviceException(platform.Device, "Failed reading ADL");
                }
                finally
                {
                    pointer = 0;
                    ongoing = false;
                }
            }
            else
            {
                throw new BLEDeviceException(platform.Device, "ADL is already being retrieved");
            }

            // On success, CollectADL has already replaced internalData with the log payload minus
            // its 4-byte header.
            return internalData;
        }

        private void CollectADL(IHIProperty property)
        {
            try
            {
                // The first chunk starts with a header: a length in bytes 0 and 1 (low byte first)
                // and the timestamp in bytes 2 and 3. The buffer is length + 2 bytes, so header
                // bytes 0x10 0x00 give an 18-byte buffer.
                if (pointer == 0 && internalData.Length >= 4)
                {
                    int dataLength = ((internalData[1] & 0xFF) << 8) | (internalData[0] & 0xFF);
                    adl = new byte[dataLength + 2];
                    Timestamp = (ushort)(((internalData[3] & 0xFF) << 8) | (internalData[2] & 0xFF));
                }

                // Each notification is appended at pointer. A chunk that would run past the end of
                // the buffer throws and reaches the catch below.
                internalData.CopyTo(adl, pointer);
                pointer += internalData.Length;

                if (pointer == adl.Length)
                {
                    pointer = 0;
                    // The result drops the first 4 bytes. For an 18-byte buffer, bytes 4 to 17
                    // become a 14-byte payload.
                    internalData = new byte[adl.Length - 4];
                    Array.Copy(adl, adl.Length - internalData.Length, internalData, 0, internalData.Length);
                    succeeded = true;
                    adlRead.Continue();
                }
            }
            catch (Exception)
            {
                // Releasing the wait before rethrowing lets InternalRead stop waiting and report
                // failure.
                adlRead.Continue();
                throw;
            }
        }

        internal override void Disconnected()
        {
            base.Disconnected();
            // Interrupting adlRead ends the wait in a pending InternalRead, which then throws
            // because succeeded is still false.
            adlRead.Interrupt();
        }

        public override bool PreventNotification
        {
            get
            {
                return false;
            }
        }

        public override string ToString()
        {
            return "Advanced Data Logging";
        }
    }
}
