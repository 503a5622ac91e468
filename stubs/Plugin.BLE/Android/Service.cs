// Stand-in for Plugin.BLE's Android service and characteristic: reads, writes and
// notification subscriptions go through the GATT client of the link they were discovered on (as
// Plugin.BLE's: once that link is lost they fail, and the services are discovered anew on the
// next); a failed read raises CharacteristicReadException, a failed write answers false.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE.Android
{
    public class Service : IService
    {
        readonly Device device;
        readonly IList<ICharacteristic> characteristics;

        internal Service(Device device, BluetoothGattService native)
        {
            this.device = device;
            Id = Guid.Parse(native.Uuid.ToString());
            characteristics = native.Characteristics.Select(c => (ICharacteristic)new Characteristic(this, device, c)).ToList();
        }

        public Guid Id { get; }
        public IDevice Device => device;

        public Task<IList<ICharacteristic>> GetCharacteristicsAsync() => Task.FromResult(characteristics);

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id) => Task.FromResult(characteristics.FirstOrDefault(c => c.Id == id));
    }

    public class Characteristic : ICharacteristic
    {
        readonly Device device;
        readonly BluetoothGattCharacteristic native;
        readonly BluetoothGatt gatt;

        internal Characteristic(IService service, Device device, BluetoothGattCharacteristic native)
        {
            Service = service;
            this.device = device;
            this.native = native;
            gatt = device.Gatt;
            Id = Guid.Parse(native.Uuid.ToString());
            device.Register(native, this);
        }

        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        public Guid Id { get; }
        public byte[] Value => native.GetValue() ?? new byte[0];
        public string StringValue => Encoding.UTF8.GetString(Value);
        public IService Service { get; }

        CharacteristicPropertyType Properties => (CharacteristicPropertyType)(int)native.Properties;
        bool CanRead => Properties.HasFlag(CharacteristicPropertyType.Read);
        bool CanWrite => (Properties & (CharacteristicPropertyType.Write | CharacteristicPropertyType.WriteWithoutResponse)) != 0;
        bool CanUpdate => (Properties & (CharacteristicPropertyType.Notify | CharacteristicPropertyType.Indicate)) != 0;

        public async Task<byte[]> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanRead)
                throw new InvalidOperationException("Characteristic does not support read.");
            // The cancellation token is never passed on, so a read cannot be cancelled in this
            // stub, unlike Plugin.BLE, which honors the token.
            var status = await device.Request(g => g.ReadCharacteristic(native), gatt);
            if (status != GattStatus.Success)
                throw new CharacteristicReadException($"Read of {Id} failed with status {(int)status}");
            return Value;
        }

        public async Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanWrite)
                throw new InvalidOperationException("Characteristic does not support write.");
            // No write type is set before writing, so the native characteristic's own write type
            // is used. Plugin.BLE sets it from its WriteType property. The cancellation token is
            // ignored here as well.
            return await device.Request(g => native.SetValue(data) && g.WriteCharacteristic(native), gatt) == GattStatus.Success;
        }

        /// <summary>Routes the notifications here and switches them on in the client configuration descriptor.</summary>
        public async Task StartUpdatesAsync()
        {
            if (!CanUpdate)
                throw new InvalidOperationException("Characteristic does not support update.");
            if (!gatt.SetCharacteristicNotification(native, true))
                throw new Exception("Could not enable notifications");
            var value = Properties.HasFlag(CharacteristicPropertyType.Notify) ? BluetoothGattDescriptor.EnableNotificationValue : BluetoothGattDescriptor.EnableIndicationValue;
            await WriteConfiguration(value.ToArray());
        }

        public async Task StopUpdatesAsync()
        {
            gatt.SetCharacteristicNotification(native, false);
            await WriteConfiguration(BluetoothGattDescriptor.DisableNotificationValue.ToArray());
        }

        async Task WriteConfiguration(byte[] value)
        {
            var descriptor = native.Descriptors.FirstOrDefault(d => d.Uuid.ToString() == Device.ClientConfigurationUuid.ToString());
            if (descriptor != null)
                await device.Request(g => descriptor.SetValue(value) && g.WriteDescriptor(descriptor), gatt);
        }

        internal void Changed() => ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));

    }
}
