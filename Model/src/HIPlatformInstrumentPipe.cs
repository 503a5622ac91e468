using System;
using System.Threading.Tasks;
using BLE.HI;
using Common;

namespace Model
{
    /// <summary>
    /// Base for one binding between a platform property T and model properties: ValueChanged moves
    /// device data into the model, ApplyValue moves model data to the device.
    /// </summary>
    public abstract class HIPlatformInstrumentPipe<T> where T : class, IHIProperty
    {
        public abstract void ValueChanged(T property, HearingInstrument instrument);
        public abstract Task ApplyValue(T property, HearingInstrument instrument);

        public abstract string[] ModelProperties { get; }

        /// <summary>
        /// Index into bit vector
        /// </summary>
        internal int Index { get; set; }

        /// <summary>
        /// Instrument properties that are piped through this instance. This is typically just one, but
        /// for buggy devices they can provide you with multiple property, control property might be available
        /// on one platform but not the other.
        /// </summary>
        public virtual Type[] InstrumentProperties => new[] { typeof(T) };

        internal void InvokeValueChanged(IPlatformHolder root, T property, HearingInstrument instrument)
        {
            // Batches model change notifications for the whole update; the finally block ensures
            // EndUpdating runs even when a pipe throws.
            NotifyPropertyChangedBase.BeginUpdating();
            try
            {
                byte[] newValue = property.Data ?? new byte[] { };
                this.Log($"{property.Platform.Device.UUID} value changed on {property.GetType().Name} {BitConverter.ToString(newValue)}");

                // The cache is refreshed before the model is updated, so the stored bytes match
                // what the model was given.
                var p = root.LookupProperty(property.GetType());
                p?.ValueChanged();

                ValueChanged(property, instrument);
            }
            catch (Exception ee)
            {
                this.Log($"Exception {ee.GetType().Name} {ee.StackTrace}");
            }
            finally
            {
                NotifyPropertyChangedBase.EndUpdating();
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it. Exceptions are caught and logged here because
        /// they would otherwise escape to the synchronization context.
        /// </summary>
        internal async void InvokeApplyValue(IHIPlatform platform, HearingInstrument instrument)
        {
            try
            {
                var property = await platform.Get<T>();
                this.Log($"{property.Platform.Device.UUID} apply on {property.GetType().Name} {BitConverter.ToString(property.Data ?? new byte[] { })}");
                await ApplyValue(property, instrument);
            }
            catch (Exception ee)
            {
                this.Log($"Exception {ee.GetType().Name} {ee.StackTrace}");
            }
        }
    }
}
