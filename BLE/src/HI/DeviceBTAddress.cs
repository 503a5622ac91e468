/*
 * Reads the inherited six-byte Data as a Bluetooth address number.
 */
using System;

namespace BLE.HI
{
  public class DeviceBTAddress : PlatformProperty
  {
    public ulong GetBTAddress()
    {
      if (Data != null && Data.Length == 6)
      {
        // Two zero pad bytes let ToUInt64 read eight; other lengths give 0.
        byte[] address = new byte[8];
        Array.Copy(Data, 0, address, 0, 6);

        return BitConverter.ToUInt64(address, 0);
      }

      return 0;
    }

    public override string ToString()
    {
      return "0x" + GetBTAddress().ToString("X12");
    }
  }
}
