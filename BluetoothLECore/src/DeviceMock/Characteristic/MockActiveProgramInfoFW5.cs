/*
 * Simulates how a firmware-5 device applies user control commands to its stored active program
 * answer. Each HandleCommandIdN override checks the command classifier and writes the matching
 * user control field into InternalValue through MockActiveProgramInfoData.SetField. It sets
 * changed to report whether it handled that classifier, even when the written value equals the old
 * one. Field positions come from one static user control block shared by all instances, so every
 * write lands at the bit place the firmware-5 layout gives that field.
 */
using System;
using BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5;
using BluetoothLE.Core.DeviceMock.Data;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Commands;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.DeviceMock.Characteristic
{
    /// <summary>
    /// Simulated firmware-5 active-program characteristic: the user control commands set their
    /// field of the user control block (D10.V5 UserControlBlock) to the low nibble of byte 4.
    /// </summary>
    internal class MockActiveProgramInfoFW5 : MockActiveProgramInfoBase
    {
        public MockActiveProgramInfoFW5(Guid id, string name, byte[] value, IService service, ICharacteristic characteristic)
            : base(id, name, value, service, characteristic)
        {
        }

        /// <summary>
        /// Built once and shared; only its place in the answer and its fields' bit positions are
        /// used, never its values.
        /// </summary>
        private static readonly UserControlBlock UserControl = new ActiveProgramInfoBlock().UserControl;

        /// <summary>
        /// Both overloads pass the field's bit index and length to SetField, which sets or clears
        /// every bit of the field.
        /// </summary>
        private void Set(BlockInt field, int value)
        {
            MockActiveProgramInfoData.SetField(InternalValue, UserControl, field.BitIndex, field.BitLength, value);
        }

        private void Set(BlockBool field, int value)
        {
            MockActiveProgramInfoData.SetField(InternalValue, UserControl, field.BitIndex, field.BitLength, value);
        }

        protected override void HandleCommandId1(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            // Command 1 acts only on the receiver mute classifier and mutes. Command 2 unmutes,
            // and commands 3 and 4 do the same for the microphone.
            changed = classifier == EnumCommandClassifier.ReceiverMute;
            if (changed)
                Set(UserControl.ReceiverMuted, 1);
        }

        protected override void HandleCommandId2(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = classifier == EnumCommandClassifier.ReceiverMute;
            if (changed)
                Set(UserControl.ReceiverMuted, 0);
        }

        protected override void HandleCommandId3(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            // Only the low nibble of byte 4 is used, so 0x2A writes 10; senderValue must hold at
            // least five bytes or this throws.
            var value = senderValue[4] & 0x0F;
            switch (classifier)
            {
                case EnumCommandClassifier.Volume:
                    // A volume set unmutes the receiver: the core unmutes with a volume command.
                    Set(UserControl.CurrentVcPosition, value);
                    Set(UserControl.ReceiverMuted, 0);
                    break;
                case EnumCommandClassifier.Program:
                    Set(UserControl.CurrentProgram, value);
                    break;
                case EnumCommandClassifier.SoundControl:
                    Set(UserControl.SoundBalance, value);
                    break;
                case EnumCommandClassifier.ReceiverMute:
                    // Under command 3, this classifier mutes the microphone, not the receiver.
                    Set(UserControl.MicMuted, 1);
                    break;
                // Any other classifier leaves the answer untouched and reports no change.
                default:
                    changed = false;
                    break;
            }
        }

        protected override void HandleCommandId4(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = classifier == EnumCommandClassifier.ReceiverMute;
            if (changed)
                Set(UserControl.MicMuted, 0);
        }

        protected override void HandleCommandId5(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            // The same low-nibble rule applies: only bits 0-3 of byte 4 reach the field.
            var value = senderValue[4] & 0x0F;
            switch (classifier)
            {
                case EnumCommandClassifier.Tinnitus:
                    Set(UserControl.TinnitusVc, value);
                    break;
                case EnumCommandClassifier.IZoom:
                    Set(UserControl.IntelliZoom, value);
                    break;
                default:
                    changed = false;
                    break;
            }
        }
    }
}
