using System;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace BluetoothLE.Core.DeviceMock.Characteristic
{
    /// <summary>
    /// Simulated active-program characteristic: listens to the advanced control command
    /// characteristic, hands each command to the handler of its command id, and notifies the new
    /// active program info when a handler changed it. Each firmware generation overrides the
    /// handlers with its own bit layout; an unhandled command changes nothing.
    /// </summary>
    internal abstract class MockActiveProgramInfoBase : MockCharacteristicBase
    {
        // Byte 1 of a command carries the trigger and acknowledge flags above the command id.
        private const byte CommandIdMask = 0x3F;

        protected MockActiveProgramInfoBase(Guid id, string name, byte[] value, IService service, ICharacteristic characteristic)
            : base(id, name, value, service)
        {
            characteristic.ValueUpdated += HandleCommand;
        }

        private void HandleCommand(object sender, CharacteristicUpdatedEventArgs e)
        {
            var senderValue = e.Characteristic.Value;
            // Commands are five bytes: classifier, flags with command id, then the values.
            if (senderValue == null || senderValue.Length < 5)
                return;

            var classifier = (EnumCommandClassifier)senderValue[0];
            var changed = false;
            switch (senderValue[1] & CommandIdMask)
            {
                case 1: HandleCommandId1(classifier, senderValue, out changed); break;
                case 2: HandleCommandId2(classifier, senderValue, out changed); break;
                case 3: HandleCommandId3(classifier, senderValue, out changed); break;
                case 4: HandleCommandId4(classifier, senderValue, out changed); break;
                case 5: HandleCommandId5(classifier, senderValue, out changed); break;
                case 6: HandleCommandId6(classifier, senderValue, out changed); break;
                case 7: HandleCommandId7(classifier, senderValue, out changed); break;
                case 8: HandleCommandId8(classifier, senderValue, out changed); break;
            }

            if (changed)
            {
                Log.Message($"{LogTag} {classifier} command {senderValue[1] & CommandIdMask} changed the active program info");
                RaiseValueUpdated(this);
            }
        }

        protected virtual void HandleCommandId1(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
        protected virtual void HandleCommandId2(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
        protected virtual void HandleCommandId3(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
        protected virtual void HandleCommandId4(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
        protected virtual void HandleCommandId5(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
        protected virtual void HandleCommandId6(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
        protected virtual void HandleCommandId7(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
        protected virtual void HandleCommandId8(EnumCommandClassifier classifier, byte[] senderValue, out bool changed) { changed = false; }
    }
}
