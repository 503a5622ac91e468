/*
 * Reads a stream status number from the property's raw bytes and reports it as a number, a state
 * name and a connected flag. GetStreamStatus turns the bytes into a ushort. IsConnected and
 * ToString each read it again and choose their meaning by the platform's interface type, so the
 * same number can count as connected on one platform and not on another.
 */
using System;

namespace BLE.HI
{
    public class GNStreamStatus : PlatformProperty
    {
        /// <summary>
        /// For example, bytes {0x04, 0x00} give 4, which counts as connected on Palpatine6 and
        /// later types but not on earlier ones.
        /// </summary>
        public ushort GetStreamStatus()
        {
            if (Data != null && Data.Length != 0)
            {
                // Two bytes are read little-endian; one byte is used as is; other lengths give 0.
                if (Data.Length == 2)
                    return BitConverter.ToUInt16(Data, 0);
                else if (Data.Length == 1)
                    return Data[0];
            }
            // Null data, empty data and data longer than two bytes all give 0, and earlier
            // interface types treat 0 as connected.
            return 0;
        }

        /// <summary>
        /// Recomputed from Data on every read, so it always reflects the current bytes rather than
        /// a stored value.
        /// </summary>
        public bool IsConnected 
        { 
            get 
            {
                ushort status = this.GetStreamStatus();
                // Palpatine6 (AGC_8ch) and later types use a different status encoding: connected is 1 or 4;
                // earlier types use 0 or 1.
                if (this.platform.InterfaceType >= HIInterfaceType.Palpatine6)
                {
                    return status == 1 || status == 4;
                }
                else
                {
                    return status == 0 || status == 1;
                }
            } 
        }

        public override string ToString()
        {
            string statusName = "";

            if (this.platform.InterfaceType >= HIInterfaceType.Palpatine6)
            {
                // The status is cast to the enum for the platform type, and values with no named
                // case show as "Unknown".
                selectingchannel switch_var = (selectingchannel)this.GetStreamStatus();

                switch (switch_var)
                {
                    case  selectingchannel.Idle:
                        statusName = "Idle";
                        break;
                    case selectingchannel.Searching:
                        statusName = "Searching";
                        break;
                    case selectingchannel.OutOfRange:
                        statusName = "OutOfRange";
                        break;
                    case selectingchannel.NotFound:
                        statusName = "NotFound";
                        break;
                    case selectingchannel.Streaming:
                        statusName = "Streaming";
                        break;
                    default:
                        statusName = "Unknown";
                        break;
                }
            }
            else
            {
                streaming switch_var = (streaming)this.GetStreamStatus();
                switch (switch_var)
                {
                    case  streaming.Streaming:
                        statusName = "Streaming";
                        break;
                    case streaming.Searching:
                        statusName = "Searching";
                        break;
                    case streaming.OutOfRange:
                        statusName = "OutOfRange";
                        break;
                    case streaming.NotFound:
                        statusName = "NotFound";
                        break;
                    default:
                        statusName = "Unknown";
                        break;
                }
            }

            // Output is the number, a dash, the state name and the connected flag. For example,
            // status 2 on an earlier type ends in "(Not Connected)" because only 0 and 1 count
            // there.
            return this.GetStreamStatus().ToString() + " - " + statusName + " " + (this.IsConnected == true ? "(Connected)" : "(Not Connected)");
        }
    }
}
