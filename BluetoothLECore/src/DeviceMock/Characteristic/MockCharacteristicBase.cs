/*
 * Provides an in-memory ICharacteristic for the mock device. The value lives in InternalValue, and
 * each read hands back a copy. Each write replaces the array and raises ValueUpdated, so
 * subscribers see every write. StartUpdatesAsync raises one ValueUpdated at once, and subclasses
 * call RaiseValueUpdated to announce a different characteristic object. Descriptor lookups return
 * null, and the capability properties keep their default values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace BluetoothLE.Core.DeviceMock.Characteristic
{
	internal class MockCharacteristicBase : ICharacteristic
	{
		/// <summary>
		/// Set by Start/StopUpdatesAsync, but writes raise ValueUpdated whether it is set or not.
		/// </summary>
		private bool _updatesEnabled;

		protected string LogTag;
		protected byte[] InternalValue;

		public MockCharacteristicBase(Guid id, string name, byte[] value, IService service)
		{
			Id = id;
			Name = name;
			Value = value;
			Service = service;
			LogTag = "MockCharacteristic_" + name;

			string message = $"Init Characteristic with ID - {Id}; Name - {Name}";
			Log.Message($"{LogTag} {message}");
		}

		public Task<byte[]> ReadAsync(CancellationToken cancellationToken = new CancellationToken())
		{
			// Value builds a fresh copy on every read, so callers cannot alter the stored bytes.
			return Task.FromResult(Value);
		}

		public Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = new CancellationToken())
		{
			// The write runs on the thread pool, so ValueUpdated handlers fire on a background
			// thread. A null array leaves the value untouched and yields false.
			return Task.Run(() =>
			{
				if (data == null)
					return false;

				// The array is stored as given, not copied, so the caller should not modify it
				// afterwards.
				Value = data;
				ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
				return true;
			}, cancellationToken);
		}

		public async Task StartUpdatesAsync()
		{
			_updatesEnabled = true;
			ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));  // Send initial update
		}

		public async Task StopUpdatesAsync()
		{
			_updatesEnabled = false;
		}

		public Task<IList<IDescriptor>> GetDescriptorsAsync(CancellationToken cancellationToken = new CancellationToken())
		{
			return null;
		}

		public Task<IDescriptor> GetDescriptorAsync(Guid id, CancellationToken cancellationToken = new CancellationToken())
		{
			return null;
		}

		public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

		protected void RaiseValueUpdated(ICharacteristic characteristic)
		{
			// Passes the given characteristic as both sender and event payload, letting a subclass
			// announce a value held by another object.
			ValueUpdated?.Invoke(characteristic, new CharacteristicUpdatedEventArgs(characteristic));
		}

		public Guid Id { get; }
		public string Uuid { get; }
		public string Name { get; }
		public byte[] Value
		{
			get
			{
				// Return a copy of the array to avoid an update to the characteristic content without a notify!
				var array = new byte[InternalValue.Length];
				Array.Copy(InternalValue, array, InternalValue.Length);
				return array;
			}
			protected set
			{
				InternalValue = value;
			}
		}

		public string StringValue
		{
			get
			{
				if (Value != null)
				{
					// Decodes a copy of the value as UTF-8.
					return Encoding.UTF8.GetString(Value, 0, Value.Length);
				}

				return string.Empty;
			}
		}

		public CharacteristicPropertyType Properties { get; }
		public CharacteristicWriteType WriteType { get; set; }
		public bool CanRead { get; }
		public bool CanWrite { get; }
		public bool CanUpdate { get; }
		public IService Service { get; }
	}
}
