/*
 * Write-only property that forwards each written byte array to the platform's command interface
 * and then raises OnPropertyWritten; Initialize must run first to set the platform.
 */
using BLE;
using System;
using System.Threading.Tasks;

namespace BLE.HI
{
  public class PlatformCommand : IHIProperty
  {
    private byte[] data;
    private HandleBasedPlatform platform;

    public event PropertyChanged OnPropertyChanged; // Property do not change internally
    public event PropertyChanged OnPropertyWritten;

    public Guid UUID { get; private set; }

    public Task<byte[]> Read()
    {
      throw new BLEDeviceException(platform.Device, "Cannot read on write only interface");
    }

    public async Task Write(byte[] data)
    {
      this.data = data;
      // The platform gets a clone, while Data keeps the caller's array itself.
      await platform.WriteDataToCommandInterface((byte[])data.Clone());

      if (OnPropertyWritten != null)
      {
        OnPropertyWritten(this);
      }
    }

    public Task Initialize(IHIPlatform platform, string name, Guid uuid)
    {
      this.Name = name;
      // Platforms other than HandleBasedPlatform leave this null, so Write and Read would fail.
      this.platform = platform as HandleBasedPlatform;
      this.UUID = uuid;

      // Nothing asynchronous is needed, so an already completed task is returned.
      return Task.FromResult<object>(null);
    }

    public IHIPlatform Platform { get { return this.platform; } }

    public bool PreventNotification { get { return false; } }

    public string Name { get; private set; }
    public byte[] Data { get { return data; } }
    public bool Readable { get { return false; } }
    public bool Notifying { get { return false; } }
    public bool Writable { get { return true; } }
  }
}
