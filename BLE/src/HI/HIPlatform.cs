using System;
using BLE;
using BLE.GATT;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using BLE.Content;
using Common;

namespace BLE.HI
{
	/// <summary>
	/// Receives the new state together with the platform it belongs to, so one handler can serve
	/// several devices.
	/// </summary>
	public delegate void ConnectionStateChanged (IHIPlatform platform, HIPlatformConnectionState state);
	/// <summary>
	/// The uuid names the characteristic, and newValue is its updated raw bytes.
	/// </summary>
	public delegate void DataChanged (Guid uuid, byte[] newValue);

	/// <summary>
	/// The member order differs from GATTDescriptionPlatform; for example, ThirdParty and
	/// Palpatine4 both have the value 0. Map between the two enums by name, not by casting.
	/// </summary>
	public enum HIInterfaceType
	{
		ThirdParty,
		Palpatine4,
		Palpatine5,
		Palpatine4Handles,
		Palpatine5Handles,
		/// <summary>
		/// Handle-based types up to here take notifications only over a trusted connection.
		/// </summary>
		Remote,
		DFU,
		Palpatine6,
		Dooku1,
		/// <summary>
		/// An instrument reached through the phone OS's own hearing-aid link (iOS); never made on Android.
		/// </summary>
		iOSExternal
	}

	public enum HIPlatformBatteryLevel
	{
		Normal,
		Low,
		Critical
	}

	/// <summary>
	/// Disconnected is the default value. The Starting and Waiting states only occur between
	/// NotTrustedConnected and TrustedConnected, while a trusted bond is being created.
	/// </summary>
	public enum HIPlatformConnectionState
	{
		Disconnected,
		Connecting,
		NotTrustedConnected,
		StartingTrustedBond,
		WaitingForBoot,
		WaitingForPasscode,
		WaitingForDFUBond,
		TrustedConnected
	}

	/// <summary>
	/// None is the default value, so it reads as "no trusted bond method" until a bond has been
	/// started.
	/// </summary>
	public enum HIPlatformTrustedBondMethod
	{
		None,
		/// <summary>
		/// Acceptance changed the boot of the platform
		/// </summary>
		Boot,
		/// <summary>
		/// Acceptance required the passcode of the platform
		/// </summary>
		Passcode,
		/// <summary>
		/// Pairs with CreateTrustedBondForDFU and the WaitingForDFUBond connection state.
		/// </summary>
		DFU
	}

	/// <summary>
	/// Reports how many of the requested properties have been read so far, out of the total
	/// requested in that Read call.
	/// </summary>
	public delegate void HIProgressReading (IHIPlatform platform, int completed, int total);

	/// <summary>
	/// An interface for HIPlatformConnectionManager to replace the encryption and decryption.
	/// </summary>
	interface IDeEncoder 
	{
		/// <summary>
		/// Gets or sets the debug hook. Assuming this is null when not in debug mode.
		/// </summary>
		/// <value>The debug hook.</value>
		IHIPlatformDebugHook DebugHook { get; set; }
		/// <summary>
		/// Sets the keys.
		/// </summary>
		/// <param name="decryptKey">Decrypt key.</param>
		/// <param name="encryptKey">Encrypt key.</param>
		/// <param name="resetCounters">If set to <c>true</c> reset encrypt/decrypt counter.</param>
		void SetKeys (byte[] decryptKey, byte[] encryptKey, bool resetCounters = true);
		/// <summary>
		/// Encrypt the specified data to send to the Hearing Instrument.
		/// </summary>
		/// <returns>The encrypted data</returns>
		/// <param name="data">Plaintext</param>
		byte[] Encrypt (byte[] data);
		/// <summary>
		/// Decrypt the data received from the Hearing Instrument
		/// </summary>
		/// <param name="data">Ciphertext</param>
		/// <returns>The plaintext</returns>
		byte[] Decrypt (byte[] data);
		/// <summary>
		/// Gets the application base key.
		/// </summary>
		/// <returns>The application base key.</returns>
		/// <param name="version">Version number to use when searching for the app key</param>
		/// <param name="index">The index in the internal list of keys</param>
		byte[] GetAppBaseKey(int version, int index);

	}

	/// <summary>
	/// An interface for communicating with Hearing Instruments using the HI Protocol.
	/// </summary>
	public interface IHIPlatform
	{
		/// <summary>
		/// Gets the type of the interface.
		/// </summary>
		/// <value>The type of the interface.</value>
		/// <seealso cref="HIInterfaceType"/>
		HIInterfaceType InterfaceType { get; }
		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		HIPlatformConnectionState State { get; }
		/// <summary>
		/// Gets the current trusted bond information.
		/// </summary>
		/// <value>The current trusted bond information.</value>
		TrustedBondInformation? CurrentTrustedBondInformation { get; }
		/// <summary>
		/// Expected to be null outside debug mode. When set, it can substitute the encryption, the
		/// application key and the HIID sent for passcode bonding.
		/// </summary>
		IHIPlatformDebugHook DebugHook { get; set;  }

		/// <summary>
		/// Occurs when on connection state changed.
		/// </summary>
		event ConnectionStateChanged OnConnectionStateChanged;

		/// <summary>
		/// Occurs when on lost trusted connection.
		/// </summary>
		event TustedConnectionLost OnLostTrustedConnection;

		/// <summary>
		/// Initializes the platform.
		/// </summary>
		/// <returns>The platform.</returns>
		/// <param name="device">Device.</param>
		/// <param name="serverDescription">Server description.</param>
		Task InitializePlatform (IBLEDevice device, GATTServerDescription serverDescription);

		/// <summary>
		/// Gets the server description.
		/// </summary>
		/// <value>The server description.</value>
		GATTServerDescription ServerDescription { get; }

		/// <summary>
		/// Gets the device.
		/// </summary>
		/// <value>The device.</value>
		IBLEDevice Device { get; }

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="uuid">UUID.</param>
		Task<byte[]> GetData (Guid uuid);
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="uuid">UUID.</param>
		/// <param name="data">Data.</param>
		Task SetData (Guid uuid, byte[] data);

		/// <summary>
		/// Read the specified set of properties.
		/// </summary>
		/// <param name="properties">Properties.</param>
		///<param name="progress">Method called to indicate progress</param>
		Task Read (IHIProperty[] properties, HIProgressReading progress = null);
		/// <summary>
		/// Adds the change listeners.
		/// </summary>
		/// <returns>The change listeners.</returns>
		/// <param name="properties">Properties.</param>
		/// <param name="changeListeners">Change listeners to pass to </param>
		Task AddChangeListeners (IHIProperty[] properties, PropertyChanged changeListeners);

		/// <summary>
		/// Returns a value indicating whether this platform manager implements the specified characteristics.
		/// </summary>
		/// <returns><c>true</c>, if true, otherwise <c>false</c>.</returns>
		/// <param name="uuid">UUID.</param>
		bool HasSupport (Guid uuid);
		/// <summary>
		/// Adds the listener.
		/// </summary>
		/// <param name="uuid">UUID.</param>
		/// <param name="listener">A method called when a characteristic gets an update.</param>
		void AddListener (Guid uuid, DataChanged listener);
		
		/// <summary>
		/// Removes the listener.
		/// </summary>
		/// <param name="uuid">UUID.</param>
		/// <param name="listener">A method called when a characteristic gets an update.</param>
		void RemoveListener (Guid uuid, DataChanged listener);

		/// <summary>
		/// Gets a <see cref="IHIProperty"/>
		/// </summary>
		/// <returns>The property.</returns>
		/// <typeparam name="T">Type of property to get.</typeparam>
		Task<T> Get<T> () where T : IHIProperty;

		/// <summary>
		/// Gets a <see cref="IHIProperty"/> by class name.
		/// </summary>
		/// <returns>The property.</returns>
		/// <param name="property">Property.</param>
		///<exception cref="ArgumentException">If property is not IHIProperty</exception>
		Task<IHIProperty> GetProperty (Type property);

		/// <summary>
		/// True from the start of a trusted bond creation until it completes or is cancelled. While
		/// it is true, the CreateTrustedBond calls throw InvalidOperationException.
		/// </summary>
		bool InTrustedBondCreation { get; }
		/// <summary>
		/// Reports which method the current or most recent bond creation used.
		/// </summary>
		HIPlatformTrustedBondMethod TrustedBondMethod { get; }
		/// <summary>
		/// Returns how many passcode tries remain before passcode bonding is refused.
		/// </summary>
		Task<uint> GetPasscodeAttempsLeft ();
		/// <summary>
		/// Returns a coarse battery level, not a percentage.
		/// </summary>
		Task<HIPlatformBatteryLevel> GetBatteryLevel ();

		/// <summary>
		/// Creates the trusted bond. Uses boot to establish.
		/// </summary>
		/// <exception cref="InvalidOperationException">Already in a trusted bond creation. Either cancel or complete the current one.</exception>
		/// <returns>If the operation succeeded</returns>
		Task<TrustedBondInformation> CreateTrustedBondUsingBoot();
		/// <summary>
		/// Create a trusted bond using the specifed passcode.
		/// </summary>
		/// <returns>The trusted bond using passcode.</returns>
		/// <param name="passcode">Passcode.</param>
		Task<TrustedBondInformation> CreateTrustedBondUsingPasscode (string passcode);
		/// <summary>
		/// Bonds the device while it is in DFU mode. This is reflected by the WaitingForDFUBond
		/// state and the DFU bond method.
		/// </summary>
		Task CreateTrustedBondForDFU ();
		/// <summary>
		/// Aborts an ongoing bond creation so that a new one can be started.
		/// </summary>
		Task CancelCreateTrustedBond ();
		/// <summary>
		/// Reuses TrustedBondInformation returned by an earlier CreateTrustedBond call, so the
		/// device does not need a new boot or passcode.
		/// </summary>
		Task EstablishTrustedBond( TrustedBondInformation information );
		/// <summary>
		/// The time the current bond creation began. Callers can use it to measure how long they
		/// have been waiting for a boot or a passcode.
		/// </summary>
		DateTime TrustedBondStarted { get; }
		/// <summary>
		/// Reads every setting and collects the results into a single HIContent.
		/// </summary>
		Task<HIContent> ReadoutAllSettings ();

		/// <summary>
		/// Obtains a sequence of PlatformOS members that correspond to the operating systems which this hearing instrument has support for as ConnectThrough platform.
		/// The order of the OS in this sequence is the preferred order in which a mobile device shall connect to it 
		/// (i.e. we want the HI to be connected to the most advanced OS, followed by others in descending order of descending capability).
		/// </summary>
		Task<IEnumerable<PlatformOS>> GetSupportedDirectStreamingPlatformOS();
	}

	/// <summary>
	/// Implement interface to be able to debug a platform
	/// </summary>
	public interface IHIPlatformDebugHook
	{
		/// <summary>
		/// Encrypt the specified inArray (decrypted form) to outArray (encrypted)
		/// </summary>
		/// <param name="inArray">In array, raw data</param>
		/// <param name="outArray">Out array, encrypted</param>
		void Encrypt (byte[] inArray, byte[] outArray);
		/// <summary>
		/// Decrypt the specified inArray (encrypted) to outArray (decrypted)
		/// </summary>
		/// <param name="inArray">In array, encrypted</param>
		/// <param name="outArray">Out array, decrypted</param>
		void Decrypt (byte[] inArray, byte[] outArray);
		/// <summary>
		/// The application key (base key) to use for calculations to establish the session keys.
		/// </summary>
		/// <returns>10 bytes application base</returns>
		/// <param name="version">Application key version associated with this application</param>
		/// <param name="appIndex">Application index of the application key, associated with this application</param>
		/// <param name="suggestedKey">> The key the internal implementation would use.</param>
		byte[] AppKey (int version, int appIndex, byte[] suggestedKey);
		/// <summary>
		/// Transforms the HIID to the sent for create trusted bond using passcode.
		/// </summary>
		/// <returns>The transformed HIID.</returns>
		/// <param name="hiid">Hiid.</param>
		byte[] HIIDTransform (byte[] hiid);
	}

	/// <summary>
	/// An interface used to maintain references to connected <see cref="IHIPlatform"/>.
	/// </summary>
	public interface IHIPlatformDeviceManager : IManager
	{
		/// <summary>
		/// Connect to the specified device.
		/// </summary>
		/// <param name="device">The device to connect to.</param>
		/// <exception cref="HIPlatformConnectionException">When a connection could not be established.</exception>
		/// <returns>The HIPlatform instance.</returns>
		Task<IHIPlatform> Connect (IBLEDevice device, CancellationToken token = default(CancellationToken));
		/// <summary>
		/// Get the cached HIPlatform instance for the speciifed device.
		/// </summary>
		/// <param name="device">The device used to connect to a <see cref="IHIPlatform"/>.</param>
		/// <returns>The <see cref="IHIPlatform"/> instance if one exists; otherwise null.</returns>
		IHIPlatform Get (IBLEDevice device);
		/// <summary>
		/// Disconnect the specified platform.
		/// </summary>
		/// <param name="platform">Platform to disconnect.</param>
		void Disconnect (IHIPlatform platform);
		/// <summary>
		/// Disconnect the platform belonging to the specified device.
		/// </summary>
		/// <param name="device">Device to get the platform associated with that must be disconnected.</param>
		void Disconnect (IBLEDevice device);
	}

	/// <summary>
	/// An interface to communicate with read and write characteristics of <see cref="IHIPlatform"/>
	/// </summary>
	public interface IHIProperty
	{
		/// <summary>
		/// Occurs when when a read value is changed.
		/// </summary>
		event PropertyChanged OnPropertyChanged;
		/// <summary>
		/// Occurs when when a write value is written.
		/// </summary>
		event PropertyChanged OnPropertyWritten;
		/// <summary>
		/// Gets the platform.
		/// </summary>
		/// <value>The platform.</value>
		IHIPlatform Platform { get; }
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; }
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>The data.</value>
		byte[] Data { get; }
		/// <summary>
		/// Gets a value indicating whether this <see cref="BLE.HI.IHIProperty"/> is readable.
		/// </summary>
		/// <value><c>true</c> if readable; otherwise, <c>false</c>.</value>
		bool Readable { get; }
		/// <summary>
		/// Gets a value indicating whether this <see cref="BLE.HI.IHIProperty"/> is notifying.
		/// </summary>
		/// <value><c>true</c> if notifying; otherwise, <c>false</c>.</value>
		bool Notifying { get; }
		/// <summary>
		/// Gets the UUID.
		/// </summary>
		/// <value>The UUID.</value>
		Guid UUID { get; }
		/// <summary>
		/// Gets a value indicating whether this <see cref="BLE.HI.IHIProperty"/> prevent notification.
		/// </summary>
		/// <value><c>true</c> if prevent notification; otherwise, <c>false</c>.</value>
		bool PreventNotification { get; }

		/// <summary>
		/// Read this instance.
		/// </summary>
		Task<byte[]> Read ();

		/// <summary>
		/// Gets a value indicating whether this <see cref="BLE.HI.IHIProperty"/> is writable.
		/// </summary>
		/// <value><c>true</c> if writable; otherwise, <c>false</c>.</value>
		bool Writable { get; }

		/// <summary>
		/// Write the specified data.
		/// </summary>
		Task Write (byte[] data);

		/// <summary>
		/// Binds the property to its platform, name and characteristic UUID. Call it before Read,
		/// Write or any listener.
		/// </summary>
		Task Initialize (IHIPlatform platform, string name, Guid uuid);
	}

	/// <summary>
	/// Marked as Flags so that operations can be combined with a bitwise OR.
	/// </summary>
	[Flags]
	public enum PlatformHandleOperation 
	{
		Read = 1,
		Write = 2,
		Notify = 4
	}

	/// <summary>
	/// The order of values returned by GetSupportedDirectStreamingPlatformOS matters; this enum's
	/// own declaration order does not.
	/// </summary>
	public enum PlatformOS 
	{
		Android,
		iOS,
		Remote,
		MacOS
	}

	/// <summary>
	/// Raised with the property itself; the new value is read from its Data.
	/// </summary>
	public delegate void PropertyChanged (IHIProperty property);

	/// <summary>
	/// Represents a deferred asynchronous operation that returns a T.
	/// </summary>
	public delegate Task<T> SafeAction<T> ();

	/// <summary>
	/// Describes what audio source is mixed into the stream.
	/// </summary>
	public enum StreamType
	{
		NoMixIn,
		iPhoneMixIn,
		BTBMixIn
	}

	/// <summary>
	/// The states run from no stream available, through searching, to connected.
	/// </summary>
	public enum StreamingBalanceStatus
	{
		StreamNotAvailable,
		StreamSearching,
		StreamNotConnected,
		StreamConnected
	}

	/// <summary>
	/// Raised with the platform whose trusted bond state changed.
	/// </summary>
	public delegate void TrustedBondStateChanged( IHIPlatform platform );

	/// <summary>
	/// Raised when an established trusted connection drops; the type name is used as it stands.
	/// </summary>
	public delegate void TustedConnectionLost( IHIPlatform platform );
}
