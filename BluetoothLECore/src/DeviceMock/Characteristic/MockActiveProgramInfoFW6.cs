/*
 * Simulates how the active-program info bytes of a device react to incoming commands. Each
 * HandleCommandIdN override of MockActiveProgramInfoBase receives a command classifier and the
 * sender's raw bytes. It rewrites selected bit fields of InternalValue with a mask-and-or step
 * that keeps the neighbouring bits. It then reports through changed whether the classifier was
 * handled. Most values come from senderValue[4].
 */
using System;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Commands;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.DeviceMock.Characteristic
{
    internal class MockActiveProgramInfoFW6 : MockActiveProgramInfoBase
    {
        public MockActiveProgramInfoFW6(Guid id, string name, byte[] value, IService service, ICharacteristic characteristic)
            : base(id, name, value, service, characteristic)
        {
        }

        /// <summary>
        /// changed starts true and is cleared only in the fallback branch, so any handled
        /// classifier counts as a change even when the bytes end up the same.
        /// </summary>
        protected override void HandleCommandId1(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            switch (classifier)
            {
                case EnumCommandClassifier.Set_CIC_Protection:
                    // CIC protection spans three bytes: sender bytes 4 and 3 land in bytes 13 and
                    // 14 in swapped order, and sender byte 2 fills the low nibble of byte 15.
                    InternalValue[13] = senderValue[4];
                    InternalValue[14] = senderValue[3];
                    InternalValue[15] = (byte)((InternalValue[15] & 0xF0) | senderValue[2]);
                    break;
                case EnumCommandClassifier.Set_Cosmetics:
                    // Sets bit 6 of byte 2. The id 2 Cosmetics case clears it again, and ids 3 and
                    // 4 set and clear bit 7.
                    InternalValue[2] = (byte)((InternalValue[2] & 0xBF) | 0x40);
                    break;
                case EnumCommandClassifier.Set_MPO:
                    // The low nibble of byte 16 takes the MPO value; the value must fit in four
                    // bits so it does not reach the kept upper nibble.
                    InternalValue[16] = (byte)((InternalValue[16] & 0xF0) | senderValue[4]);
                    break;
                case EnumCommandClassifier.Set_Bass:
                    // Bass occupies bits 5 to 7 of byte 4: a value of 3 gives 3<<5 = 0x60, while
                    // the 0x1F mask keeps the treble and lower bits.
                    InternalValue[4] = (byte)((InternalValue[4] & 0x1F) | (senderValue[4] << 5));
                    break;
                default:
                    changed = false;
                    break;
            }
        }

        protected override void HandleCommandId2(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            switch (classifier)
            {
                case EnumCommandClassifier.Set_DetectorCurve:
                    // Writes detector curve code 0 into the low nibble of byte 3; ids 5, 6, 7 and
                    // 8 write codes 1, 3, 2 and 4.
                    InternalValue[3] = (byte)((InternalValue[3] & 0xF0) | 0x0);
                    break;
                case EnumCommandClassifier.Set_ListenAmigo:
                    // Amigo is bit 7 of byte 0. The byte cast drops higher bits, so only bit 0 of
                    // the value counts: 3<<7 = 0x180 becomes 0x80.
                    InternalValue[0] = (byte)((InternalValue[0] & 0x7F) | (senderValue[4] << 7));
                    break;
                case EnumCommandClassifier.Set_Cosmetics:
                    // Clears bit 6 of byte 2, the bit that the id 1 Cosmetics case sets.
                    InternalValue[2] = (byte)(InternalValue[2] & 0xBF);
                    break;
                default:
                    changed = false;
                    break;
            }
        }

        protected override void HandleCommandId3(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            switch (classifier)
            {
                case EnumCommandClassifier.Set_ListenClarity:
                    // Clarity fills the low nibble of byte 0. Values below 15 also clear bit 6 of
                    // byte 2, while 15 leaves that bit as it is.
                    InternalValue[0] = (byte)((InternalValue[0] & 0xF0) | senderValue[4]);
                    if (senderValue[4] < 15)
                        InternalValue[2] = (byte)(InternalValue[2] & 0xBF);
                    break;
                case EnumCommandClassifier.Set_ListenVolume:
                    // Volume sits in bits 4 to 6 of byte 0, so 5 becomes 0x50. Values must stay
                    // below 8, or bit 7, the Amigo bit, is set too.
                    InternalValue[0] = (byte)((InternalValue[0] & 0x8F) | (senderValue[4] << 4));
                    break;
                case EnumCommandClassifier.Set_ListenAmigo:
                    InternalValue[0] = (byte)((InternalValue[0] & 0x7F) | (senderValue[4] << 7));
                    break;
                case EnumCommandClassifier.Set_ListenSoftness:
                    InternalValue[1] = (byte)((InternalValue[1] & 0xF0) | senderValue[4]);
                    break;
                case EnumCommandClassifier.Set_Cosmetics:
                    // Sets bit 7 of byte 2; the id 4 handler clears it.
                    InternalValue[2] = (byte)((InternalValue[2] & 0x7F) | 0x80);
                    break;
                case EnumCommandClassifier.Set_Treble:
                    // Treble uses bits 3 and 4 of byte 4, just below the bass bits: 2 becomes
                    // 0x10.
                    InternalValue[4] = (byte)((InternalValue[4] & 0xE7) | (senderValue[4] << 3));
                    break;
                case EnumCommandClassifier.Set_EchoCancellation:
                    // Echo cancellation fills the low nibble of byte 9.
                    InternalValue[9] = (byte)((InternalValue[9] & 0xF0) | senderValue[4]);
                    break;
                default:
                    changed = false;
                    break;
            }
        }

        protected override void HandleCommandId4(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            if (classifier == EnumCommandClassifier.Set_Cosmetics)
                InternalValue[2] = (byte)(InternalValue[2] & 0x7F);
            else
                changed = false;
        }

        protected override void HandleCommandId5(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            switch (classifier)
            {
                case EnumCommandClassifier.Set_SipAid:
                    // SipAid is split over two bytes. Its two low bits go to bits 6 and 7 of byte
                    // 1, and the rest, shifted down by 2, goes to bits 0 and 1 of byte 2. For
                    // example, 6 gives 0x80 in byte 1 and 1 in byte 2.
                    InternalValue[1] = (byte)((InternalValue[1] & 0x3F) | (senderValue[4] << 6));
                    InternalValue[2] = (byte)((InternalValue[2] & 0xFC) | (senderValue[4] >> 2));
                    break;
                case EnumCommandClassifier.Set_DetectorCurve:
                    InternalValue[3] = (byte)((InternalValue[3] & 0xF0) | 0x1);
                    break;
                case EnumCommandClassifier.Set_SipBalance:
                    // SipBalance also sets detector curve code 1, then writes its value into bits
                    // 2 to 5 of byte 2, so 5 becomes 0x14.
                    InternalValue[3] = (byte)((InternalValue[3] & 0xF0) | 0x1);
                    InternalValue[2] = (byte)((InternalValue[2] & 0xC3) | (senderValue[4] << 2));
                    break;
                default:
                    changed = false;
                    break;
            }
        }

        protected override void HandleCommandId6(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            if (classifier == EnumCommandClassifier.Set_DetectorCurve)
            {
                InternalValue[3] = (byte)((InternalValue[3] & 0xF0) | 0x3);
            }
            else if (classifier == EnumCommandClassifier.RequestProgramXIaAffectingFields)
            {
                // The request byte packs an event index in bits 1 to 4 and an enable flag in bit
                // 0. For example, 0x07 gives index 3 and enabled 1, which sets bit 3 (0x08) of
                // byte 7. Indexes 8 to 15 give a mask of 0 after the byte cast, so byte 7 is left
                // unchanged.
                var triggerEventIndex = (byte)((senderValue[4] & 0x1E) >> 1);
                var enabled = (byte)(senderValue[4] & 0x1);
                var bitmask = (byte) (0x1 << triggerEventIndex);
                InternalValue[7] = enabled == 1 ? (byte)(InternalValue[7] | bitmask) : (byte)(InternalValue[7] & ~bitmask);
            }
            else
            {
                changed = false;
            }
        }

        protected override void HandleCommandId7(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            if (classifier == EnumCommandClassifier.Set_DetectorCurve)
            {
                InternalValue[3] = (byte)((InternalValue[3] & 0xF0) | 0x2);
            }
            else if (classifier == EnumCommandClassifier.RequestProgramXIaAffectingFields)
            {
                // The low three bits of byte 8 take senderValue[4].
                InternalValue[8] = (byte)((InternalValue[8] & 0xF8) | senderValue[4]);
            }
            else
            {
                changed = false;
            }
        }

        protected override void HandleCommandId8(EnumCommandClassifier classifier, byte[] senderValue, out bool changed)
        {
            changed = true;
            if (classifier == EnumCommandClassifier.Set_DetectorCurve)
                InternalValue[3] = (byte)((InternalValue[3] & 0xF0) | 0x4);
            else
                changed = false;
        }
    }
}
