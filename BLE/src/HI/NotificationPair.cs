/*
 * Groups a name, an integer handle and a byte value into one record.
 */
namespace BLE.HI
{
	internal class NotificationPair
	{
		public string Name { get; set; }
		public int Handle { get; set; }
		public byte[] Value { get; set; }
	}
}
