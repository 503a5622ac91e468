/*
 * Names eight connection states with fixed integer values; the zero default is Unknown.
 */
namespace Com.Belmerex.Sdk.Modules
{
	public enum ConnectionStateEnum {
		Unknown = 0,
		Disconnected = 1,
		Connecting = 2,
		Connected = 3,
		Disconnecting = 4,
		NotConnected = 5,
		Failed = 6,
		BluetoothNotApplicable = 7,
	}
}
