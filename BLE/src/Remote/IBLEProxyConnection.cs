using Common;
using System.Threading.Tasks;

namespace BLE.Remote
{
	/// <summary>
	/// DISCONNECTED is the default value.
	/// </summary>
	public enum ManagerState
	{
		/// <summary>
		/// <see cref="IBLEProxyConnection"/> is disconnected
		/// </summary>
		DISCONNECTED,
		/// <summary>
		/// <see cref="IBLEProxyConnection"/> is connecting
		/// </summary>
		CONNECTING,
		/// <summary>
		/// <see cref="IBLEProxyConnection"/> is connected
		/// </summary>
		CONNECTED
	}

	/// <summary>
	/// Raised once the proxy link to the remote host is up.
	/// </summary>
	public delegate void BLEManagerConnected();

	/// <summary>
	/// Carries a named command from the remote host with its raw payload.
	/// </summary>
	public delegate void BLEManagerData(string command, byte[] data);

	public delegate void BLEManagerDisconnected();

	/// <summary>
	/// Raised on each transition of State.
	/// </summary>
	public delegate void ManagerStateChanged(ManagerState state);

	/// <summary>
	/// An interface for managing connections to a remote BLE interface, such as a MacOS device.
	/// </summary>
	public interface IBLEProxyConnection : IManager
	{
		/// <summary>
		/// Reflects the link to the remote host, not the link to any hearing instrument.
		/// </summary>
		ManagerState State { get; }

		event ManagerStateChanged OnManagerStateChanged;

		event BLEManagerData OnData;

		/// <summary>
		/// Accepts incoming proxy connections on the given address. Port 8080 is used when none is
		/// given.
		/// </summary>
		void StartListening(string ip, int port = 8080);

		/// <summary>
		/// Stops accepting incoming connections started by StartListening.
		/// </summary>
		void StopListening();

		/// <summary>
		/// Connect to the specified remote host.
		/// </summary>
		/// <param name="ip">IP Address</param>
		///<param name="port">Port to connect to. Default 8080.</param>
		Task Connect(string ip, int port = 8080);

		/// <summary>
		/// Closes the link opened by Connect.
		/// </summary>
		void Disconnect();

		/// <summary>
		/// Sends a named command to the remote host; the payload may be omitted.
		/// </summary>
		void SendCommand(string command, byte[] payload = null);
	}
}
