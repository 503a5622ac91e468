/*
 * Notify-only property: Read and Write throw, and the platform delivers values by setting Data,
 * which stores them, raises OnPropertyChanged and then signals resetEvent. WaitForResponse lets a
 * caller wait on a pool thread for up to 5 seconds for the next value.
 */
namespace BLE.HI {
    using System;
    using System.Threading.Tasks;
    using System.Threading;

    public class PlatformNotify : IHIProperty {
        /// <summary>
        /// Manual-reset, so it stays signaled after the first value; Reset must be called before
        /// the request whose answer is awaited, or WaitForResponse returns at once with the old
        /// data.
        /// </summary>
        private ManualResetEvent resetEvent = new ManualResetEvent(false);
        private byte[] data;
        private HandleBasedPlatform platform;
        
        public event PropertyChanged OnPropertyChanged;
        public event PropertyChanged OnPropertyWritten;

        public Guid UUID { get; private set; }

        public Task Initialize(IHIPlatform platform, string name, Guid uuid) {
            this.Name = name;
            this.platform = platform as HandleBasedPlatform;
            this.UUID = uuid;
            return Task.FromResult((object) null);
        }

        public string Name { get; private set; }

        public bool Readable { 
            get { return false; }
        }

        public bool Notifying { 
            get { return false; }
        }

        public bool Writable { 
            get { return false; }
        }

        public IHIPlatform Platform {
            get { return this.platform; }
        }
        
        public Task<Byte[]> Read() {
            throw new BLEDeviceException(platform.Device, "Cannot read on notify only interface");
        }
        
        public Task Write(byte[] data) {
            throw new BLEDeviceException(platform.Device, "Cannot write on notify only interface");
        }

        public void Reset()
        {
            resetEvent.Reset();
        }

        /// <summary>
        /// Always false, so OperationQueue.ShouldNotify never suppresses this property.
        /// </summary>
        public bool PreventNotification {
            get { return false;  }
        }

        /// <summary>
        /// A timeout is not reported: after 5000 ms this returns whatever data holds, which may be
        /// an older value or null.
        /// </summary>
        public async Task<Byte[]> WaitForResponse() {
            await Task.Run(() => {
                return resetEvent.WaitOne(5000);
            });
            
            return data;
        }

        public byte[] Data { 
            get { 
                return data; 
            }
            internal set {
                data = value;

                if (OnPropertyChanged != null) {
                    OnPropertyChanged(this);
                }
                
                resetEvent.Set();
            }
        }
    }
}
