/*
 * Runs a command-and-notification protocol over a small set of vendor GATT characteristics so that
 * device values are read, written and subscribed by one-byte handle instead of through direct GATT
 * access. Requests go out on the command characteristic, encrypted by the current encoder. Replies
 * come back on the notification characteristic, where Notification strips the command byte,
 * decrypts the rest and dispatches by command to the handle, blob, discovery and error parsers.
 * Callers waiting for a handle block on an OutstandingWait in waitQueue, which those parsers
 * signal. The trusted-bond methods swap in an AESDeEncoder, run a challenge and auth exchange, and
 * only then enable handle access for characteristics that require trust.
 */
using System;
using System.Text;
using Common;
using System.IO;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Engines;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.Crypto;
using BLE.GATT;
using Org.BouncyCastle.Crypto.Paddings;
using BLE.Content;

namespace BLE.HI
{
	class HandleBasedPlatform : CharacteristicsBasedPlatform
	{
		/// <summary>
		/// Upper limit on the wait after the boot bond's first auth, for the device to drop the
		/// link and reboot; the wait normally ends early through BLEDeviceDisconnectedException.
		/// </summary>
		const int TimeOutForCreatingTrustedBondInMs=120*1000; 
		
		/// <summary>
		/// Plaintext the device must return, encrypted, after a successful auth; RespondeWithAuth
		/// compares it with the decrypted reply to confirm both sides derived the same keys.
		/// </summary>
		const string EncryptionResponse = "HI says hi";
		
		/// <summary>
		/// First byte of every frame written to gnCommand, choosing the operation the device
		/// performs.
		/// </summary>
		const byte GnCommandSetNotify = 1;
		const byte GnCommandGatNotify = 2;
		const byte GnCommandWriteHandle = 3;
		const byte GnCommandReadHandles = 4;
		const byte GnCommandReadBlob = 5;
		const byte GnCommandDiscover = 6;

		/// <summary>
		/// First byte of every non-DFU frame received on the notification characteristic;
		/// Notification switches on it.
		/// </summary>
		const byte GnNotifyResponseAccepted = 1;
		const byte GnNotifyNotificationBitfield = 2;
		const byte GnNofityHandleReadout = 3;
		const byte GnNotifyHandleNotification = 4;
		const byte GnNotifyHandleBlobReadout = 5;
		const byte GnNotifyDiscoverResponse = 6;
		const byte GnNotifyDiscoverLastResponse = 7;
		const byte GnNotifyErrorCode = 8;
		
		/// <summary>
		/// Value of byte 4 of the security capability data, mapped to TrustedBondMethod in
		/// ReadTrustConnectionParameters.
		/// </summary>
		const byte SecurityCapabilityAppDirect = 0x01;
		const byte SecurityCapabilityPasscode = 0x02;
		const byte SecurityCapabilityDFU = 0x03;

		private IBLECharacteristics gnVersion = null;
		private IBLECharacteristics gnNotification = null;
		private IBLECharacteristics gnCommand = null;
		private IBLECharacteristics gnTrustedAppChallenge = null;
		private IBLECharacteristics gnSecurityCap = null;
		private IBLECharacteristics gnPublicKey = null;
		private IBLECharacteristics gnPasscodeRetryAttemptsLeft = null;
		private IBLECharacteristics gnBatteryLevel = null;

		/// <summary>
		/// Only assigned in UpdatePropertiesFromChallenge, so discovery replies are dropped until a
		/// challenge has been processed.
		/// </summary>
		private DiscoverProperties deviceDiscovery;
		
		/// <summary>
		/// Both values are read from the security capability data and passed to every
		/// P6TrustKeyHandler.
		/// </summary>
		private ushort version;
		private ushort appKeyIndex;
		
		private DelayWait waitHandle;

		private PlatformNotify platformNotify;
		
		/// <summary>
		/// Default DateTime means no challenge has been requested yet on this platform instance.
		/// </summary>
		private DateTime lastChallenge = new DateTime();
		/// <summary>
		/// While true, incoming notifications are treated as bond replies, and Disconnect keeps the
		/// encoder so the bond keys survive the reboot reconnect.
		/// </summary>
		private bool inTrustedBondCreation = false;
		
		/// <summary>
		/// State of a single multi-chunk read; only one blob read can be in flight, because a
		/// second GetData would overwrite these fields.
		/// </summary>
		private GATTCharacteristic onGoingBlobRequest;
		private MemoryStream blobResponse;
		
		// handles onto characteristics
		private IDeEncoder encoder = new PassthroughDeEncoder();
		/// <summary>
		/// 16 bytes, so 128 bits; bit handle-1 marks whether the device should notify for that
		/// handle, and the whole vector is sent with GnCommandSetNotify.
		/// </summary>
		private BitVector notificationVector = new BitVector(new byte[16], -1, null);
		/// <summary>
		/// One wait per handle, reused across requests and reset before each send; the notification
		/// parsers look it up by handle to hand over the result or error code.
		/// </summary>
		private Dictionary<int, OutstandingWait> waitQueue = new Dictionary<int, OutstandingWait>();
		
		private bool fullCharacteristicsDiscovered = false;

		private TrustedBondInformation bondInformation;
		private bool dfuMode;
		/// <summary>
		/// Signalled by the first bond reply; Disconnected replaces it with a fresh instance so a
		/// stale Set cannot wake a later exchange.
		/// </summary>
		private TrustedBondOutstandingWait trustedBondNotificationHandle = new TrustedBondOutstandingWait();
		
		/// <summary>
		/// Set by AddChangeListeners so per-property flag changes only update notificationVector,
		/// and the vector is sent once at the end.
		/// </summary>
		private bool skipWriteNotificationVector = false;

		public override TrustedBondInformation? CurrentTrustedBondInformation {
			get { return bondInformation; }
		}

		internal HandleBasedPlatform(bool dfuMode = false) {
			this.dfuMode = dfuMode;
		}

		
		/// <summary>
		/// The DelayWait must exist before any discovery, since UpdateCharacteristics and
		/// GetChallenge use it; the GN characteristics are then found and the trust parameters
		/// read, in that order.
		/// </summary>
		public override async Task InitializePlatform(IBLEDevice device, GATTServerDescription serverDescription) {
			this.waitHandle = new DelayWait(device);
			
			await base.InitializePlatform(device, serverDescription);
			await DiscoverGNCharacteristics();
			await ReadTrustConnectionParameters();
		}
		
		/// <summary>
		/// Appends one chunk of a blob read started in GetData. The read is complete when the
		/// buffer holds at least the characteristic's Size or the device sends an empty chunk;
		/// otherwise the next chunk is requested at the current length as offset. Example: Size 100
		/// with 40-byte chunks asks again at 40 and 80, then completes at 120 bytes.
		/// </summary>
		private void HandleBlobReadOut(byte[] data) {
			if (blobResponse == null)
				blobResponse = new MemoryStream();
			blobResponse.Write(data, 0, data.Length);
			
			if (blobResponse.Length >= onGoingBlobRequest.Size || data.Length == 0) {
				byte[] result = blobResponse.ToArray();
				
				OutstandingWait wait;
				// Completes the waiter first, then caches the value on the matching property, so
				// GetData returns the full assembled array.
				if (waitQueue.TryGetValue(onGoingBlobRequest.Handle, out wait)) {
					wait.Success = true;
					wait.Result = result;
					wait.Handle.Set();
					
					GATTCharacteristic ch = serverDescription.LookupCharacteristicsByHandle(onGoingBlobRequest.Handle);
					if (ch != null) {
						IHIProperty property;
						if (properties.TryGetValue(ch.RefName, out property))
							((PlatformProperty) property).Data = result;
					}
				}
				NotifyListeners(onGoingBlobRequest.Handle, result);
			}
			else {
				// The offset is the byte count received so far, cast to 16 bits and laid out in
				// BitConverter's machine byte order.
				byte[] offsetBytes = BitConverter.GetBytes((short) blobResponse.Length);
				byte[] cmd = new byte[]{GnCommandReadBlob, (byte) (onGoingBlobRequest.Handle & 0xFF), offsetBytes[0], offsetBytes[1]};
				gnCommand.Write(encoder.Encrypt(cmd), false);
			}
		}
		
		private void HandleReadOut(byte[] data) {
			// Read replies share the handle/length/value layout of notifications; fromRead also
			// completes the waiters of those handles.
			HandleNotification(data, true);
		}
		
		private void HandleNotificationVector(byte[] data) {
			notificationVector = new BitVector(data, -1, null);
		}
		
		/// <summary>
		/// Encryption and decryption are exposed only after a trusted bond; before that the encoder
		/// may still be the passthrough.
		/// </summary>
		internal byte[] Encode(byte[] data) {
			if (State != HIPlatformConnectionState.TrustedConnected)
				throw new NoTrustedBondException(device);
			return encoder.Encrypt(data);
		}
		
		internal byte[] Decode(byte[] data) {
			if (State != HIPlatformConnectionState.TrustedConnected)
				throw new NoTrustedBondException(device);
			return encoder.Decrypt(data);
		}

		public override IHIPlatformDebugHook DebugHook {
			get { return base.DebugHook;}
			set {
				// The debug hook is copied onto the current encoder here, and each bond method
				// copies it again onto the new encoder it creates.
				base.DebugHook = value;
				if(encoder != null)
					encoder.DebugHook = value;
			}
		}

		/// <summary>
		/// The payload is a sequence of three-byte records: command, handle, error code. Only
		/// failed write-handle and read-handle commands for a nonzero handle fail a waiter, which
		/// then carries the error code.
		/// </summary>
		private void HandleErrorCode(byte[] data) {
			int i = 0;
			while (i < data.Length) {
				byte cmd = data[i++];
				byte handle = data[i++];
				byte errorCode = data[i++];
				if (handle > 0 && (cmd == GnCommandWriteHandle || cmd == GnCommandReadHandles)) {
					OutstandingWait wait;
					
					if (waitQueue.TryGetValue(handle, out wait)) {
						wait.Success = false;
						wait.ErrorCode = errorCode;
						wait.Handle.Set();
					}
				}
			}
		}
		
		
		/// <summary>
		/// Parses a run of records, each one handle byte, one length byte and that many value
		/// bytes. A record whose length runs past the end of the buffer discards the whole batch.
		/// Records for the handle equal to GnNotifyErrorCode go to the front, and a record for
		/// GnNotifyDiscoverLastResponse goes in front of those, before each value is cached on its
		/// property, handed to its waiter when fromRead, and passed to listeners.
		/// </summary>
		private void HandleNotification(byte[] data, bool fromRead=false) {
			// Before a trusted bond, notifications are ignored for interface types up to Remote;
			// higher interface types are handled unbonded.
			if(State != HIPlatformConnectionState.TrustedConnected && InterfaceType <= HIInterfaceType.Remote)
				return;
			List<NotificationPair> pairs = new List<NotificationPair>();
			int i = 0;
			NotificationPair readout = null;
			// The loop stops with one byte left, so a trailing byte that cannot hold both handle
			// and length is ignored.
			while (i < data.Length - 1) {
				int handle = data[i++];
				int length = data[i++];
				if (length > data.Length - i)
					return;
				byte[] value = new byte[length];
				for (int j = 0; j < value.Length; j++)
					value[j] = data[i++];
				
				if (handle == GnNotifyDiscoverLastResponse) {
					readout = new NotificationPair{Handle = handle, Value = value};
				}
				else if (handle == GnNotifyErrorCode) {
					pairs.Insert(0, new NotificationPair{ Handle = handle, Value=value});
				}
				else
					pairs.Add(new NotificationPair{ Handle = handle, Value=value});
				
			}
			if (readout != null)
				pairs.Insert(0, readout);
			
			foreach (NotificationPair pair in pairs) {
				GATTCharacteristic ch = serverDescription.LookupCharacteristicsByHandle(pair.Handle);
				if (ch != null) {
					string name = ch.Name;

					IHIProperty property;
					if (properties.TryGetValue(ch.RefName, out property))
						((PlatformProperty) property).Data = pair.Value;
				}
				
				OutstandingWait wait;
				if (fromRead && waitQueue.TryGetValue(pair.Handle, out wait)) {
					wait.Success = true;
					wait.Result = pair.Value;
					wait.Handle.Set();
				}
				
				NotifyListeners(pair.Handle, pair.Value);
			}
		}

		/// <summary>
		/// Each discovery record is 19 bytes: handle, attribute type, property bits and a 16-byte
		/// UUID sent in reverse byte order.
		/// </summary>
		private void HandleDiscovery(byte[] data) {
			int i = 0;
			while (i < data.Length) {
				int nHandle = data[i++];
				byte nAttributeType = data[i++];
				byte nProp = data[i++];
				byte[] guidReversed = new byte[16];
				
				// Reversing the 16 bytes gives the UUID in its written order, but the Guid(byte[])
				// constructor reads its first three fields little-endian, so the 4-, 2- and 2-byte
				// groups are reversed back below to produce the matching Guid.
				for (int j = 0; j < guidReversed.Length; j++)
					guidReversed[15 - j] = data[i++];
				
				byte[] guid = new byte[4];
				byte[] small = new byte[2];
				
				Array.Copy(guidReversed, 0, guid, 0, guid.Length);
				Array.Reverse(guid);
				Array.Copy(guid, 0, guidReversed, 0, guid.Length);
				
				Array.Copy(guidReversed, 4, small, 0, small.Length);
				Array.Reverse(small);
				Array.Copy(small, 0, guidReversed, 4, small.Length);
				Array.Copy(guidReversed, 6, small, 0, small.Length);
				Array.Reverse(small);
				Array.Copy(small, 0, guidReversed, 6, small.Length);
				
				
				Guid uuid = new Guid(guidReversed);
	
				// Bits 0, 1 and 2 of the property byte become the Read, Write and Notify flags;
				// other bits are ignored.
				BitVector bits = new BitVector(new byte[]{nProp}, 3, new string[]{"Read", "Write", "Notification"});	
				PlatformHandleOperation operation = 0;
				
				if (bits[0])
					operation |= PlatformHandleOperation.Read;
				if (bits[1])
					operation |= PlatformHandleOperation.Write;
				if (bits[2])
					operation |= PlatformHandleOperation.Notify;
				
				deviceDiscovery.DiscoveredService(nHandle, uuid, nAttributeType, operation);
			}
		}
		
		/// <summary>
		/// Sends GnCommandSetNotify followed by the 16-byte vector, 17 bytes before encryption. It
		/// is skipped while AddChangeListeners is batching, and otherwise only sent when trusted,
		/// when forced, or for interface types above Remote. Device errors during the write are
		/// swallowed.
		/// </summary>
		private async Task WriteNotificationVector(bool force=false) {
			if (!skipWriteNotificationVector)
				if (force || State == HIPlatformConnectionState.TrustedConnected || InterfaceType > HIInterfaceType.Remote) {
					try {
						if (gnCommand != null)
							await gnCommand.Write(new DataToWrite(delegate {
								byte[] data = new byte[17];
								data[0] = GnCommandSetNotify;
								notificationVector.CopyTo(data, 1);
								return encoder.Encrypt(data);
							}), false);
					} catch (BLEDeviceException) {
					}
				}
		}
		

		/// <summary>
		/// Entry point for every change of the notification characteristic, or of the challenge
		/// characteristic in DFU mode before auth. Once connected and not bonding, the frame is
		/// decoded and dispatched; otherwise it only counts as a bond reply.
		/// </summary>
		private void Notification(IBLECharacteristics characteristics) {
			try {
				if (this.State == HIPlatformConnectionState.TrustedConnected ||
					(!inTrustedBondCreation && this.State == HIPlatformConnectionState.NotTrustedConnected)) {
					// Normal notification
					byte[] data = characteristics.Data;
					byte cmd = data[0];

					// Outside DFU mode byte 0 is a plain command and only the bytes after it are
					// decrypted; in DFU mode the whole frame is decrypted and no dispatch takes
					// place.
					var pos = dfuMode ? 0 : 1;
					
					byte[] decodedData = new byte[data.Length - pos];
					Array.Copy(data, pos, decodedData, 0, decodedData.Length);
					encoder.Decrypt(decodedData);
					
					// PlatformNotify gets the frame with the command byte restored in front of the
					// decrypted body, so subscribers see the same layout the device sent.
					if (platformNotify != null) {
						byte[] d = new byte[data.Length];
						if (!dfuMode)
							d[0] = cmd;
						Array.Copy(decodedData, 0, d, pos, decodedData.Length);
						
						platformNotify.Data = d;
					}
					
					if (!dfuMode) {
						switch (cmd) {
						case GnNotifyResponseAccepted:
							// An accepted response outside a bond exchange is taken as the device
							// no longer trusting this session.
							if (trustedBondNotificationHandle.InProcess || inTrustedBondCreation) {
								trustedBondNotificationHandle.InProcess = false;
								trustedBondNotificationHandle.Success = true;
								trustedBondNotificationHandle.Handle.Set();
							} else {
								NotifyLostTrustedConnection();
							}
							break;
						case GnNotifyNotificationBitfield:
							HandleNotificationVector(decodedData);
							break;
						case GnNotifyHandleBlobReadout:
							HandleBlobReadOut(decodedData);
							break;
						case GnNofityHandleReadout:
							HandleReadOut(decodedData);
							break;
						case GnNotifyHandleNotification:
							HandleNotification(decodedData);
							break;
						case GnNotifyDiscoverResponse:
						case GnNotifyDiscoverLastResponse:
							if(deviceDiscovery != null) {
								HandleDiscovery(decodedData);
								if(cmd == GnNotifyDiscoverLastResponse) {
									deviceDiscovery.DiscoveryEnded();
								}
							}
							break;
						case GnNotifyErrorCode:
							HandleErrorCode(decodedData);
							break;
						}
					}
				} else {
					// Any notification during bond creation, or on a DFU interface, wakes
					// RespondeWithAuth. An unexpected notification while not connected normally
					// drops the link.
					if (trustedBondNotificationHandle.InProcess || inTrustedBondCreation || InterfaceType == HIInterfaceType.DFU) {
						trustedBondNotificationHandle.InProcess = false;
						trustedBondNotificationHandle.Success = true;
						trustedBondNotificationHandle.Handle.Set();
					} else {
						device.Disconnect();
					}
				}
			} catch (Exception e) {
				// Any exception while handling a notification drops and reopens the connection.
				Reconnect();
			}
		}

		private async Task Reconnect() {
			await device.Disconnect();
			await device.Connect(-1, true);
		}

		internal async void Discover() {
			byte[] cmd = new byte[]{GnCommandDiscover};
			await gnCommand.Write(encoder.Encrypt(cmd), false);
		}
		
		
		/// <summary>
		/// Listeners are keyed by characteristic UUID; the list is copied before invoking so a
		/// listener may add or remove listeners during the callback.
		/// </summary>
		private void NotifyListeners(int handle, byte[] value) {
			GATTCharacteristic ch = serverDescription.LookupCharacteristicsByHandle(handle);
			if (ch != null) {
				Guid uuid = new Guid(ch.UUID);
				if(listeners.ContainsKey(uuid)) {
					foreach (var listener in listeners[uuid].ToArray()) {
						listener.Invoke(uuid, value);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Unhooks the notification handler, resets encryption unless a bond is being created, and
		/// fails every pending waiter so no reader stays blocked.
		/// </summary>
		internal override void Disconnect() {
			if (gnNotification != null) {
				gnNotification.OnCharacteristicChanged -= Notification;
				gnNotification = null;
			}
			if(!inTrustedBondCreation)
				encoder = new PassthroughDeEncoder();
			base.Disconnect();
            foreach (var wait in waitQueue.Values) {
				wait.Success = false;
				wait.Handle.Set();
			}
			waitQueue.Clear();

		}

		/// <summary>
		/// A characteristic goes through the handle protocol only if it has a nonzero handle and is
		/// either open or the connection is trusted; otherwise reads and writes fall back to the
		/// base platform.
		/// </summary>
		private bool IsHandleControlled(GATTCharacteristic ch) {
			return ch.Handle > 0 && // no handle, no control
				(!ch.TrustedBondRequired || State == HIPlatformConnectionState.TrustedConnected); // not available for read/write
		}
		
		/// <summary>
		/// Registers or reuses the waiter for the handle and resets it before sending, so a reply
		/// arriving during the write is not lost. Values too large for one notification, more than
		/// MTU minus 4 bytes, use the blob path. Example: with an MTU of 23 a 20-byte value uses
		/// ReadBlob, while a 19-byte one uses ReadHandles.
		/// </summary>
		public override async Task<byte[]> GetData(Guid uuid) {
			GATTCharacteristic ch = serverDescription.LookupCharacteristicsByUUID(uuid);
			int handle = ch.Handle;
			if (IsHandleControlled(ch)) {
				if(ch.TrustedBondRequired && State != HIPlatformConnectionState.TrustedConnected)
					throw new NoTrustedBondException(device);
				
				OutstandingWait wait;
				if (!waitQueue.TryGetValue(handle, out wait))
					waitQueue.Add(handle, wait = new OutstandingWait());
				wait.Handle.Reset();
				
				await gnCommand.Write(new DataToWrite(delegate {
					if (ch.Size > device.MTU - 4) {
						onGoingBlobRequest = ch;
						blobResponse = null;
						byte[] cmd = new byte[]{GnCommandReadBlob, (byte) (handle & 0xFF), 0, 0};
						return encoder.Encrypt(cmd);
					}
					else {
						byte[] cmd = new byte[]{GnCommandReadHandles, (byte) (handle & 0xFF)};
						return encoder.Encrypt(cmd);
					}
				}), false);
				
				// Blocks up to 5 seconds; Result is filled in by HandleReadOut or
				// HandleBlobReadOut.
				await WaitForResponse((byte) handle);

				return wait.Result;
			}
			else {
				return await base.GetData(uuid);
			}
		}
		
		/// <summary>
		/// Sends GnCommandWriteHandle, the handle and the raw value in one encrypted frame; the
		/// characteristic's SafeWrite flag is passed through as the write mode.
		/// </summary>
		public override Task SetData(Guid uuid, byte[] data) {
			GATTCharacteristic ch = serverDescription.LookupCharacteristicsByUUID(uuid);
			int handle = ch.Handle;
			if (IsHandleControlled(ch)) {
				if(ch.TrustedBondRequired && State != HIPlatformConnectionState.TrustedConnected)
					throw new NoTrustedBondException(device);
				
				return gnCommand.Write(new DataToWrite(delegate {
						byte[] cmd = new byte[2 + data.Length];
						new byte[]{GnCommandWriteHandle, (byte) (handle & 0xFF)}.CopyTo(cmd, 0);
						data.CopyTo(cmd, 2);
						return encoder.Encrypt(cmd);
				}), ch.SafeWrite);
			}
			else {
				return base.SetData(uuid, data);
			}
		}
		
		/// <summary>
		/// Copies the caller's array before encrypting so the caller's buffer is left as it was.
		/// </summary>
		internal async Task WriteDataToCommandInterface(byte[] data) {
			await gnCommand.Write(new DataToWrite(delegate {
				byte[] d = new byte[data.Length];
				Array.Copy(data, d, data.Length);
				return encoder.Encrypt(d);
			}), false);
		}
		
		/// <summary>
		/// Writes the bytes as given, bypassing the encoder, for traffic that must stay plaintext.
		/// </summary>
		internal async Task WriteDataToCommandInterfaceNoEncryption(byte[] data) {
			await gnCommand.Write(data, false);
		}

		internal async override void AddDeviceListener(Guid uuid) {
			await SetNotificationFlag(uuid, true);
		}

		internal async override void RemoveDeviceListener(Guid uuid) {
			try {
				await SetNotificationFlag(uuid, false);
			} catch (Exception e) {
				// Ignore
			}
		}

		/// <summary>
		/// Handle-controlled characteristics that notify get their bit in notificationVector set or
		/// cleared and the vector resent; a characteristic that does not notify is left alone.
		/// Characteristics without handle control use the base listener mechanism.
		/// </summary>
		private async Task SetNotificationFlag(Guid uuid, bool flagValue) {
			GATTCharacteristic gc = serverDescription.LookupCharacteristicsByUUID(uuid);
			int handle = gc.Handle;
			if (IsHandleControlled(gc)) {
				if (gc.Notifying) {
					notificationVector[handle - 1] = flagValue;
					try {
						await WriteNotificationVector();
					} catch (BLEDeviceDisconnectedException ex) {
					}
				}
			} else {
				if (flagValue) {
					base.AddDeviceListener(uuid);
				} else {
					base.RemoveDeviceListener(uuid);
				}
			}
		}

		private async Task<IBLECharacteristics> FindCharacteristics(IBLEService service, Guid uuid) {
			var c = await service.DiscoverCharacteristics(new List<Guid>(){ uuid });
			if(c.Count > 0)
				return c[0];
			return null;
		}

		/// <summary>
		/// Runs once per connection, since Disconnected clears fullCharacteristicsDiscovered. It
		/// looks up the DFU or GN service depending on dfuMode and binds each characteristic.
		/// </summary>
		private async Task DiscoverGNCharacteristics() {
			if (!fullCharacteristicsDiscovered) {
				gnNotification = null;
				gnVersion = null;
				gnTrustedAppChallenge = null;
				gnSecurityCap = null;
				gnPublicKey = null;
				gnPasscodeRetryAttemptsLeft = null;
				gnCommand = null;
				
				IBLEDevice device = this.device;
				List<Guid> components = new List<Guid>();
				components.Add(dfuMode ? GNConstants.DFUService : GNConstants.GNService);
				var discoveredServices = await device.DiscoverServices(components);
				
				foreach (var service in discoveredServices) {
					gnNotification = await FindCharacteristics(service, dfuMode ? GNConstants.DFUNotify : GNConstants.GNNotify);
					gnVersion = await FindCharacteristics(service, dfuMode ? GNConstants.DFUVersion : GNConstants.GNVersion);
					gnTrustedAppChallenge = await FindCharacteristics(service, dfuMode ? GNConstants.DFUTrustedAppChallenge : GNConstants.GNTrustedAppChallenge);
					gnSecurityCap = await FindCharacteristics(service, dfuMode ? GNConstants.DFUSecurityCap : GNConstants.GNSecurityCap);
					gnPublicKey = await FindCharacteristics(service, dfuMode ? GNConstants.DFUPublicKey : GNConstants.GNPublicKey);
					gnPasscodeRetryAttemptsLeft = await FindCharacteristics(service, dfuMode ? GNConstants.DFUPasscodeAttemptsLeft : GNConstants.GNPasscodeAttemptsLeft);
					gnCommand = await FindCharacteristics(service, dfuMode ? GNConstants.DFUCommand : GNConstants.GNCommand);
				
					if (gnNotification != null) {
						// In DFU mode, replies to the auth challenge arrive on the challenge
						// characteristic, so Notification is attached there until RespondeWithAuth
						// moves it to gnNotification.
						if(!dfuMode)
							gnNotification.OnCharacteristicChanged += Notification;
						else
							gnTrustedAppChallenge.OnCharacteristicChanged += Notification;
					}
			
					// The public key characteristic is required; a service without it is treated
					// as unusable.
					if (gnPublicKey == null)
						throw new BLEDeviceException(device, "We didn't get the gnPublicKey");

					fullCharacteristicsDiscovered = true;
				}
				// Reached when no matching service was returned.
				if(!fullCharacteristicsDiscovered)
					throw new BLEDeviceException(device, "Could not resolve characteristics for the BLE command Gatt Service");
			}
		}
		
		

		/// <summary>
		/// The security capability characteristic is written first and then read. Bytes 0-1 give
		/// the version and 2-3 the app key index, both decoded by BitConverter in machine byte
		/// order, and byte 4 selects the bond method.
		/// </summary>
		private async Task ReadTrustConnectionParameters() {
			await gnVersion.Read();
			await gnSecurityCap.Write(new byte[]{GnCommandReadHandles, 0, 0, 0, 0}, false);
			await gnSecurityCap.Read(); 
			
			version = BitConverter.ToUInt16(gnSecurityCap.Data, 0);
			appKeyIndex = BitConverter.ToUInt16(gnSecurityCap.Data, 2);
			switch (gnSecurityCap.Data [4]) {
				case SecurityCapabilityAppDirect:
					TrustedBondMethod = HIPlatformTrustedBondMethod.Boot;break;
				case SecurityCapabilityPasscode:
					TrustedBondMethod = HIPlatformTrustedBondMethod.Passcode;break;	
				case SecurityCapabilityDFU:
					TrustedBondMethod = HIPlatformTrustedBondMethod.DFU;break;	
				default:
					TrustedBondMethod = HIPlatformTrustedBondMethod.None;break;
			}
		}

		public override async Task<uint> GetPasscodeAttempsLeft() {
			// Returned as is when the device has no passcode retry characteristic.
			uint attempts = 5;

			if (gnPasscodeRetryAttemptsLeft != null) {
				await gnPasscodeRetryAttemptsLeft.Read();
				attempts = gnPasscodeRetryAttemptsLeft.Data[0];
			}

			return attempts;
		}

		public override async Task<HIPlatformBatteryLevel> GetBatteryLevel() {
			HIPlatformBatteryLevel res = HIPlatformBatteryLevel.Normal;

			// The battery characteristic is looked up lazily on first use and cached. If the
			// service is missing, Normal is returned.
			if (gnBatteryLevel == null) {
				var discoveredServices = await device.DiscoverServices(new List<Guid> {
					GNConstants.LeaService 
				});
				
				foreach (var service in discoveredServices) {
					gnBatteryLevel = await FindCharacteristics(service, GNConstants.GNBatteryLevel);
				}
			}

			if(gnBatteryLevel != null) {
				await gnBatteryLevel.Read();
				// Only the raw values 1 and 5 map to Critical and Low; any other value counts as
				// Normal.
				switch (gnBatteryLevel.Data[0]) {
				case 1:
					res = HIPlatformBatteryLevel.Critical;
					break;
				case 5:
					res = HIPlatformBatteryLevel.Low;
					break;
				default:
					res = HIPlatformBatteryLevel.Normal;
					break;
				}
			}

			return res;
		} 		
		

		/// <summary>
		/// Resets the shared bond waiter, writes the auth blob to the challenge characteristic and
		/// waits up to 60 seconds for Notification to signal it. A reply needs at least 2 bytes:
		/// byte pos is a status code checked by AuthException, and the rest is decrypted. Past its
		/// first byte, it must read as EncryptionResponse in UTF-8. The whole decrypted reply is
		/// returned, including that first byte, which the rebond step uses as SharedAppIndex.
		/// </summary>
		private async Task<byte[]> RespondeWithAuth(byte[] auth) {
			var w = trustedBondNotificationHandle;
			w.InProcess = true;
			w.Handle.Reset();
			w.Success = false;

			var characteristforNotify = dfuMode ? gnTrustedAppChallenge : gnNotification;
            
			await gnTrustedAppChallenge.Write(auth, false);
			
			await Task.Run(delegate {
                w.Handle.WaitOne(60 * 1000);
            });
			
			var pos = dfuMode ? 0 : 1;
			
			// A disconnect during the wait is reported as a disconnection rather than an auth
			// failure, which lets CreateTrustedBondUsingBoot recognise the expected reboot.
			if (w.Disconnected) {
                throw new BLEDeviceDisconnectedException(device);
			} else if (w.Success && characteristforNotify.Data.Length >= 2) {
				AuthException.ThrowAuthExceptionOnCode(device, characteristforNotify.Data[pos]);
				byte[] response = new byte[characteristforNotify.Data.Length - (pos+1)];
				Array.Copy(characteristforNotify.Data, pos+1, response, 0, characteristforNotify.Data.Length - (pos+1));
				encoder.Decrypt(response);
				string r = Encoding.UTF8.GetString(response, 1, response.Length-1);
				
				if(EncryptionResponse.Equals(r))
				{
					//fetch notification in the case of DFU
					if (dfuMode) {
						gnTrustedAppChallenge.OnCharacteristicChanged -= Notification;
						gnNotification.OnCharacteristicChanged += Notification;
					}
					return response;
				}
				throw new DecryptError(device, AuthException.FAIL_DECRYPT_ERROR);
			} else {
				throw new AuthException(device, AuthException.FAIL_AUTH_NOT_ACCEPTED);
			}
		}
		

		/// <summary>
		/// The last 6 bytes of the challenge are taken as the Bluetooth address.
		/// </summary>
		private byte[] GetBluetoothAddress(byte[] challenge) {
			byte[] btaddress = new byte[6];
			Array.Copy(challenge, challenge.Length - btaddress.Length, btaddress, 0, btaddress.Length);
			return btaddress;
		}

		/// <summary>
		/// The first 20 bytes of the challenge are the HIID; GetChallenge requires at least 20
		/// bytes, so this copy stays in range.
		/// </summary>
		private byte[] GetHIID(byte[] challenge) {
			byte[] hiid = new byte[20];
			Array.Copy(challenge, 0, hiid, 0, 20);
			return hiid;
		}
		
		/// <summary>
		/// Creates the address, HIID and discovery properties on first use and refreshes the first
		/// two from every new challenge. The discovery property is also where deviceDiscovery gets
		/// assigned.
		/// </summary>
		private void UpdatePropertiesFromChallenge(byte[] challenge) {
			byte[] hiid = GetHIID(challenge);
			byte[] btaddress = GetBluetoothAddress(challenge);
			IHIProperty btaddressproperty;
			if (!properties.TryGetValue(typeof(DeviceBTAddress).FullName, out btaddressproperty)) {
				btaddressproperty = new DeviceBTAddress();
				btaddressproperty.Initialize(this, "Bluetooth Address", default(Guid));
				properties.Add(typeof(DeviceBTAddress).FullName, btaddressproperty);
			}
			IHIProperty hiidproperty;
			if (!properties.TryGetValue(typeof(DeviceHIID).FullName, out hiidproperty)) {
				hiidproperty = new DeviceHIID();
				hiidproperty.Initialize(this, "HIID", default(Guid));
				properties.Add(typeof(DeviceHIID).FullName, hiidproperty);
			}
			IHIProperty deviceDiscoveryProperty;
			if (!properties.TryGetValue(typeof(DiscoverProperties).FullName, out deviceDiscoveryProperty)) {
				deviceDiscovery = new DiscoverProperties();
				deviceDiscovery.Initialize(this, "DeviceDiscovery", default(Guid));
				properties.Add(typeof(DiscoverProperties).FullName, deviceDiscovery);
			}
			
			((DeviceBTAddress) btaddressproperty).Data = btaddress;
			((DeviceHIID) hiidproperty).Data = hiid;
		}

		/// <summary>
		/// Rereads until the value has at least minsize bytes, waiting 1.5 seconds after each
		/// device error. A disconnect is rethrown, so a dropped link ends the loop instead of
		/// retrying forever.
		/// </summary>
		private async Task<byte[]> UpdateCharacteristics(IBLECharacteristics c, int minsize=1) {
			do {
				try {
					await c.Read();
					if (c.Data != null && c.Data.Length >= minsize)
						break;
				}
				catch (BLEDeviceDisconnectedException e) {
					 throw e; 
				}
				catch (BLEDeviceException e) {
					await waitHandle.Delay(1500);
				}
			} while (true);
			return c.Data;
		}

		private async Task GetPublicKey() {
			await DiscoverGNCharacteristics();
			await UpdateCharacteristics(gnPublicKey, 1);
		}
		
		/// <summary>
		/// Rediscovers first, since this can run right after a reconnect, and needs at least 20
		/// bytes so GetHIID can slice the challenge.
		/// </summary>
		private async Task<byte[]> GetChallenge() {
			await DiscoverGNCharacteristics();
			// Make sure to back off on asking for challenges
			if (lastChallenge != new DateTime()) {
				DateTime now = DateTime.Now;
				TimeSpan passed = now.Subtract(lastChallenge);
				// Requests closer than 7 seconds apart are delayed before the challenge is read
				// again.
				if (passed.TotalSeconds < 7)
					await waitHandle.Delay((int) passed.TotalMilliseconds);
			}
			lastChallenge = DateTime.Now;
			
			return await UpdateCharacteristics(gnTrustedAppChallenge, 20);
		}
		
		
		/// <summary>
		/// Two connections are involved. First the initial bond auth is sent; the device answers
		/// with HIWaitsForReboot, and the shared secret is kept. After the device reboots and
		/// reconnects, a fresh challenge of at least 36 bytes is authenticated with AC_REBOND using
		/// that secret. The index in the reply completes the bond information.
		/// </summary>
		public override async Task<TrustedBondInformation> CreateTrustedBondUsingBoot() {
			if (inTrustedBondCreation)
				throw new BLEDeviceException(device, "Trusted bond already in progress");
			if (TrustedBondMethod != HIPlatformTrustedBondMethod.Boot)
				throw new WrongTrustedBondMethodException(device);
			try {
				inTrustedBondCreation = true;
				
				State  = HIPlatformConnectionState.StartingTrustedBond;
				
				P6TrustKeyHandler tk = new P6TrustKeyHandler(version, appKeyIndex);

				// P6's boot is plaintext, no deencoder, so need to reinit after boot
				encoder = new AESDeEncoder();
				encoder.DebugHook = DebugHook;
				await GetPublicKey();
				await GetChallenge();
				UpdatePropertiesFromChallenge(gnTrustedAppChallenge.Data);
				tk.UpdateChallenge(gnTrustedAppChallenge.Data, encoder);
				tk.SetHIPublicKey(gnPublicKey.Data);
				tk.GenerateKeys(encoder);
				
				TrustedBondInformation tbi = new TrustedBondInformation();
									
				try {
					await RespondeWithAuth(tk.GenerateAuth(encoder, (int) AuthTypes.AC_INITBOND, 0));
				}
				catch (HIWaitsForReboot) {
					TrustedBondStarted = DateTime.Now;
					State = HIPlatformConnectionState.WaitingForBoot;
					tbi.SharedAppSecret = tk.SharedAppKey;
				}
				
				// Wait for device to boot - we should be disconnected by then. Otherwise we'll timeout and throw an exception

				try {
					// Getting past this delay means the device never disconnected, so the bond is
					// abandoned with a timeout; the catch treats the disconnect as the normal
					// outcome.
					await Task.Run(delegate { return waitHandle.Delay(TimeOutForCreatingTrustedBondInMs); } );
					State = HIPlatformConnectionState.NotTrustedConnected;
					throw new TrustedBondTimeoutException(device);
				}
				catch (BLEDeviceDisconnectedException e) {}

				// wait for connection again
				await WaitForConnect();
            
				await DiscoverGNCharacteristics();
				await UpdateCharacteristics(gnTrustedAppChallenge, 20+16);
				// The encoder and key handler are rebuilt from the post-reboot challenge and the
				// stored shared key; inTrustedBondCreation kept the old encoder across the
				// disconnect until this point.
				encoder = new AESDeEncoder();
				encoder.DebugHook = DebugHook;
				tk = new P6TrustKeyHandler(version, appKeyIndex);
				tk.UpdateChallenge(gnTrustedAppChallenge.Data, encoder);
				tk.SetSharedAppKey(tbi.SharedAppSecret);
				tk.GenerateKeys(encoder);
				byte[] unencryptedResponse = await RespondeWithAuth(tk.GenerateAuth(encoder, (int) AuthTypes.AC_REBOND, 0));
				tbi.SharedAppIndex = unencryptedResponse[0];
				inTrustedBondCreation = false;
				await base.ReInitializeAfterReconnect();
				State = HIPlatformConnectionState.TrustedConnected;
				return this.bondInformation = tbi;
			}
			finally {
				inTrustedBondCreation = false;
			}
		}		
		
		public override bool InTrustedBondCreation{
			get{ return this.inTrustedBondCreation; }
		}
		
		/// <summary>
		/// Same key setup as the boot bond but a single exchange with AC_INITBOND_DFU. No bond
		/// information is kept, and the connection becomes trusted before the base platform
		/// reinitializes.
		/// </summary>
		public override async Task CreateTrustedBondForDFU() {
			if (TrustedBondMethod != HIPlatformTrustedBondMethod.DFU)
				throw new WrongTrustedBondMethodException(device);
			try {
				inTrustedBondCreation = true;
				
				State = HIPlatformConnectionState.StartingTrustedBond;
				P6TrustKeyHandler tk = new P6TrustKeyHandler(version, appKeyIndex);
				// P6's boot is plaintext, no deencoder, so need to reinit after boot
				encoder = new AESDeEncoder();
				encoder.DebugHook = DebugHook;
				await GetPublicKey();
				await GetChallenge();
				UpdatePropertiesFromChallenge(gnTrustedAppChallenge.Data);
				tk.UpdateChallenge(gnTrustedAppChallenge.Data, encoder);
				tk.SetHIPublicKey(gnPublicKey.Data);
				tk.GenerateKeys(encoder);
				
				State = HIPlatformConnectionState.WaitingForDFUBond;
				await RespondeWithAuth(tk.GenerateAuth(encoder, (int) AuthTypes.AC_INITBOND_DFU, 0));
				
				State = HIPlatformConnectionState.TrustedConnected;
				await base.ReInitializeAfterReconnect();
				
			} finally {
				inTrustedBondCreation = false;
			}
		}

		/// <summary>
		/// The passcode is bound to the HIID in the challenge before the keys are generated, so a
		/// wrong passcode produces keys the device rejects. The returned bond information is built
		/// from the decrypted auth reply and the key handler.
		/// </summary>
		public override async Task<TrustedBondInformation> CreateTrustedBondUsingPasscode(string passcode) {
			if (TrustedBondMethod != HIPlatformTrustedBondMethod.Passcode)
				throw new WrongTrustedBondMethodException(device);
			try {
				inTrustedBondCreation = true;
				State = HIPlatformConnectionState.StartingTrustedBond;
				
				P6TrustKeyHandler tk = new P6TrustKeyHandler(version, appKeyIndex);

				// P6's boot is plaintext, no deencoder, so need to reinit after boot
				encoder = new AESDeEncoder();
				encoder.DebugHook = DebugHook;
				await GetPublicKey();
				await GetChallenge();
				UpdatePropertiesFromChallenge(gnTrustedAppChallenge.Data);
				tk.UpdateChallenge(gnTrustedAppChallenge.Data, encoder);
				tk.SetPasscode(GetHIID(gnTrustedAppChallenge.Data), passcode);
				tk.SetHIPublicKey(gnPublicKey.Data);
				tk.GenerateKeys(encoder);
				State = HIPlatformConnectionState.WaitingForPasscode;
				byte[] returnValue = await RespondeWithAuth(tk.GenerateAuth(encoder, (int) AuthTypes.AC_INITBOND_PASSCODE, 0));
				
				State = HIPlatformConnectionState.TrustedConnected;
				await base.ReInitializeAfterReconnect();
				bondInformation = new TrustedBondInformation(returnValue, tk);
				return bondInformation;
			} finally {
				inTrustedBondCreation = false;
			}
		}

		/// <summary>
		/// Reconnects with a stored bond: a fresh challenge, keys from the saved shared secret, and
		/// AC_CONNECT with the saved index. Outside DFU mode the notification vector is then resent
		/// with force, since the device-side subscriptions are restored from this client's copy.
		/// </summary>
		public override async Task EstablishTrustedBond(TrustedBondInformation information) {
			State = HIPlatformConnectionState.StartingTrustedBond;
			encoder = new AESDeEncoder();
			encoder.DebugHook = DebugHook;
			await DiscoverGNCharacteristics();
			UpdatePropertiesFromChallenge(await GetChallenge());
			
			P6TrustKeyHandler tk = new P6TrustKeyHandler(version, appKeyIndex);
			tk.UpdateChallenge(gnTrustedAppChallenge.Data, encoder);
			tk.SetSharedAppKey(information.SharedAppSecret);
			tk.GenerateKeys(encoder);
			await RespondeWithAuth(tk.GenerateAuth(encoder, (int) AuthTypes.AC_CONNECT, information.SharedAppIndex));
			await base.ReInitializeAfterReconnect();
			this.bondInformation = information;
			this.State = HIPlatformConnectionState.TrustedConnected;
			if(!dfuMode)
				await WriteNotificationVector(true);
		}

		/// <summary>
		/// PlatformCommand and PlatformNotify are created directly; PlatformNotify is also kept in
		/// a field so Notification can feed it. Any other name is matched to a characteristic by
		/// RefName; one with a handle gets a property from CreateProperty, if its type resolves and
		/// it is not yet registered, and one without a handle is delegated to the base platform.
		/// </summary>
		internal override async Task InitializeProperty(string name, bool create = true, bool force = false) {
			IHIProperty res = null;
			if(typeof(PlatformCommand).FullName.Equals(name))
				res = new PlatformCommand();
			if(typeof(PlatformNotify).FullName.Equals(name))
				res = platformNotify = new PlatformNotify();
			
			if(res != null) {
				await res.Initialize(this, name, default(Guid));
				properties.Add(name, res);
			} else {
				foreach (GATTServiceDescription service in serverDescription.Services)	{
					foreach (GATTCharacteristic characteristic in service.Characteristics) {
						if (name.Equals(characteristic.RefName)) {
							if (characteristic.Handle > 0) {							
								if(Type.GetType(characteristic.RefName) != null && !properties.TryGetValue(characteristic.RefName, out res)) {
									GATTCharacteristic gc = serverDescription.LookupCharacteristicsByUUID(new Guid(characteristic.UUID));
									res = CreateProperty(gc);
									if(res != null) {
										await res.Initialize(this, gc.Name, new Guid(characteristic.UUID));
										properties.Add(characteristic.RefName, res);
										return;
									}
								}
							} else {
								await base.InitializeProperty(name, create, force);	
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Invoked when the link drops: forces rediscovery, interrupts running delays, and fails
		/// every waiter with Disconnected set so blocked reads and the bond exchange throw
		/// disconnection errors. The bond waiter is swapped for a new one that keeps InProcess, so
		/// a bond in progress still accepts the reply after reconnecting.
		/// </summary>
		internal override void Disconnected () {
			fullCharacteristicsDiscovered = false;
			waitHandle.Interrupt();
			var oldQueue = waitQueue;
			waitQueue = new Dictionary<int, OutstandingWait>();
			if (gnNotification != null)
				gnNotification.OnCharacteristicChanged -= Notification;
			foreach (OutstandingWait wait in oldQueue.Values) {
				wait.Result = null;
				wait.Success = false;
				wait.Disconnected = true;
				wait.Handle.Set();
			}
			var wait2 = trustedBondNotificationHandle;
			trustedBondNotificationHandle = new TrustedBondOutstandingWait(){ InProcess = wait2.InProcess};
			wait2.Success = false;
			wait2.Disconnected = true;
			wait2.Handle.Set();
			
			connectedEvent.Set();
			base.Disconnected();
		}

		/// <summary>
		/// When the characteristic names a P6Impl type that resolves, an instance of it is created
		/// by reflection; otherwise the base factory decides.
		/// </summary>
		internal override IHIProperty CreateProperty(GATTCharacteristic gc) {
			if(gc.P6Impl != null) {
				Type implType = Type.GetType(gc.P6Impl);
				if(implType != null)
					return (IHIProperty) Activator.CreateInstance(implType);
			}
			return base.CreateProperty(gc);
		}

		public override async Task<HIContent> ReadoutAllSettings ()
		{
			HIContent content = await base.ReadoutAllSettings ();
			content.boundInformation = this.bondInformation;
			return content;
		}

		internal override HIPlatformConnectionState InitialConnectedState {
			get {
				return HIPlatformConnectionState.NotTrustedConnected;
			}
		}

		internal override async Task ReInitializeAfterReconnect ()
		{
			await DiscoverGNCharacteristics();
			await base.ReInitializeAfterReconnect ();
		}

		/// <summary>
		/// Handle-controlled properties are packed into GnCommandReadHandles frames whose summed
		/// value sizes stay within MTU minus 3. Larger values are read one by one through their own
		/// Read. Example: MTU 23 allows 20 bytes, so sizes 8, 8 and 8 send the first two together,
		/// and the third starts a new frame. The rest go to the base platform in one call, and
		/// progress counts every property once.
		/// </summary>
		public override async Task Read (IHIProperty[] properties, HIProgressReading progress = null)
		{
			if(properties != null && properties.Length > 0) {
				var total = properties.Length;
				var completed = 0;
				
				List<IHIProperty> superCall = new List<IHIProperty>();
				List<byte> handles = new List<byte>();
				int size = 0;
				handles.Add(GnCommandReadHandles);
				foreach (IHIProperty property in properties) {
					if(property != null) {
						GATTCharacteristic ch = serverDescription.LookupCharacteristicsByUUID (property.UUID);
						int handle = ch.Handle;
						if (IsHandleControlled(ch)) {
							if(ch.TrustedBondRequired && State != HIPlatformConnectionState.TrustedConnected)
								throw new NoTrustedBondException(device);
							if(ch.Size > device.MTU - 3) {
								await property.Read();
								completed++;
								if(progress != null)
									progress(this, completed, total);							
							} else {							
								if(ch.Size + size > device.MTU - 3) {
									
									// Handles beyond the leading command byte are the properties
									// in the frame about to be flushed.
									completed += handles.Count - 1;
									await WriteReadHandles(handles);
									
									if(progress != null)
										progress(this, completed, total);
									size = 0;
								}
								size += ch.Size;
								handles.Add((byte) handle);
							}
							
						} else {
							superCall.Add(property);
						}	
					}
				}
				completed += handles.Count - 1;
				await WriteReadHandles(handles);
				
				if(progress != null)
					progress(this, completed, total);
				
				if(superCall.Count > 0) {
					// The base platform's progress counts are added to the running total so
					// progress stays cumulative across both paths.
					await base.Read(superCall.ToArray(), delegate(IHIPlatform p, int c, int t) {
						completed += c;
						if(progress != null)
							progress(this, completed, total);
					});
				}
			} else {
				if(progress != null)
					progress(this, 1, 1);
			}
		}

		/// <summary>
		/// Sets up and resets a waiter for every handle before the command is written, then waits
		/// for the write and all replies together; any handle that fails or times out fails the
		/// whole batch. The list is afterwards reset to just the command byte so the caller can
		/// keep filling it.
		/// </summary>
		private async Task WriteReadHandles(List<byte> handles) {
			if(handles.Count > 1) {
				for(int i = 1; i < handles.Count; i++) {
					OutstandingWait wait;
					if (!waitQueue.TryGetValue(handles[i], out wait))
						waitQueue.Add(handles[i], wait = new OutstandingWait());
					wait.Handle.Reset();
					
					// we must lookup to make sure we get deserialization
					serverDescription.LookupCharacteristicsByHandle(handles[i]);
				}
				Task[] tasks = new Task[handles.Count];				
				tasks[0] = gnCommand.Write(new DataToWrite(delegate {
					byte[] cmd = handles.ToArray();
					return encoder.Encrypt(cmd);
				}), false);
				for(int i = 1; i < handles.Count; i++) {
					tasks[i] = WaitForResponse(handles[i]);
				}
				await Task.WhenAll(tasks);
			}
			handles.Clear();
			handles.Add(GnCommandReadHandles);
		}
		
		/// <summary>
		/// Handles without a registered waiter return at once. Otherwise a 5-second timeout, a
		/// disconnect and a device error code each raise a different exception.
		/// </summary>
		private async Task WaitForResponse(byte handle) {
			OutstandingWait wait;
			if (waitQueue.TryGetValue (handle, out wait)) {
				bool signalled = await Task.Run(delegate { return wait.Handle.WaitOne(5000); });
				if (!signalled)
					throw new BLEDeviceException(device, "No response received for handle read");
				if(!wait.Success) {
					if (wait.Disconnected) {
		                throw new BLEDeviceDisconnectedException(device);
					} else {
						throw new HIPlatformException(device, wait.ErrorCode);
					}
				}
			}
		}

		/// <summary>
		/// Snapshots the vector, lets the base register every listener with writes suppressed, then
		/// sends the vector once if any flag changed, even if registration failed partway.
		/// </summary>
		public override async Task AddChangeListeners (IHIProperty[] properties, PropertyChanged changeListeners)
		{
			skipWriteNotificationVector = true;
			BitVector vec = new BitVector(notificationVector);
			try {
				await base.AddChangeListeners (properties, changeListeners);
			} finally {
				skipWriteNotificationVector = false;
				if(!vec.Equals(notificationVector))
					await WriteNotificationVector(false);
				
			}
		}

		
	}
}
