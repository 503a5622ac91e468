/*
 * Chooses a pairing type for each advertised hearing aid that the base scanner hands over. An
 * advertisement that already carries a nonzero network id is returned as ConnectionManagerOnly
 * without a connection. Otherwise a device whose local name is not "GN" is rejected. A "GN" device
 * is connected over GATT, and its side, two network ids and model are read back into the same
 * advertisement object. The caller then sees these filled fields together with BondFirst. The
 * IsConnected flag is shared across calls and makes concurrent inspections step aside until the
 * current one finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Java.Util;
using SdkManager;
using Model;
using BLE;

namespace Dranoza.Sdk
{
    /// <summary>
    /// Decides how a found advertisement is paired, reading side, network ids and model over GATT
    /// when the advertisement carries no network ids.
    /// </summary>
    [global::Android.Runtime.Preserve]
    public class GnHearingDeviceScanner : BaseGnHearingDeviceScanner
    {
        /// <summary>
        /// Service filter values. 0000180A is the standard Device Information service, which holds
        /// the model and firmware strings read below.
        /// </summary>
        private static Guid GNServiceGuid = new Guid("0000fefe-0000-1000-8000-00805F9B34FB");
        private static Guid GNInfoGuid = new Guid("0000180A-0000-1000-8000-00805f9b34fb");


        /// <summary>
        /// Vendor-specific 128-bit characteristics for side and network ids. The read loop matches
        /// them by exact Guid equality.
        /// </summary>
        private static Guid GNHiSideCharacteristicGuid = new Guid("75861404-5156-D0F2-CD91-45B41F8BB832");
        private static Guid GNOwnerIdCharacteristicGuid = new Guid("12D5340C-2973-82BC-B8DC-DB77316D345D");
        private static Guid GNOtherIdCharacteristicGuid = new Guid("D358BB3A-F56E-59C4-76D9-B668DF6AE448");

        /// <summary>
        /// 2A24 and 2A26 are the standard Model Number String and Firmware Revision String
        /// characteristics.
        /// </summary>
        private static Guid GNModelCharacteristicGuid = new Guid("00002A24-0000-1000-8000-00805F9B34FB");
        private static Guid GNFirmwareCharacteristicGuid = new Guid("00002A26-0000-1000-8000-00805F9B34FB");


        /// <summary>
        /// Both lists are built once per scanner and passed as the requested UUIDs to service and
        /// characteristic discovery.
        /// </summary>
        private readonly List<Guid> GNServiceGuidList;
        private readonly List<Guid> GNCharacteristicsGuidList;
        /// <summary>
        /// This is a busy flag for the GATT inspection below, not the link state of any device. It
        /// is a plain bool that is read and set before the first await of each call.
        /// </summary>
        private bool IsConnected;

        internal GnHearingDeviceScanner() : base()
        {
            GNServiceGuidList = new List<Guid>()
            {
                GNServiceGuid,
                GNInfoGuid,
            };

            GNCharacteristicsGuidList = new List<Guid>
            {
                GNHiSideCharacteristicGuid,
                GNOwnerIdCharacteristicGuid,
                GNOtherIdCharacteristicGuid,

                GNModelCharacteristicGuid,
                GNFirmwareCharacteristicGuid,
            };
        }

        /// <summary>
        /// Returns Undecided, NotPairable, BondFirst or ConnectionManagerOnly. On the GATT path it
        /// also writes IsLeftSide, OwnNetworkId, OtherNetworkId and ShortenedLocalName into
        /// advertismentData in place.
        /// </summary>
        internal override async Task<PairingType> OnHearingAidFound(IBLEDevice bleDevice, BLEAdvertisementPackage advertismentData, string deviceId)
        {
            // Only one device is inspected at a time; others found meanwhile return Undecided.
            if (IsConnected)
            {
                LogUtils.SdkLog(this, $"SKIP: isConnecting {deviceId}");
                return PairingType.Undecided;
            }

            // This becomes true only once discovery returns at least one service, and it selects
            // BondFirst at the end.
            var isP4P5 = false;

            // Devices that already advertise a network id skip GATT reads and end up as
            // ConnectionManagerOnly.
            if ((advertismentData.OwnNetworkId == 0) && (advertismentData.OtherNetworkId == 0))
            {
                // The match ignores case and surrounding spaces, so " gn " passes while a missing
                // name does not.
                if (advertismentData?.CompleteLocalName?.Trim().ToUpper() != "GN")
                {
                    LogUtils.SdkLog(this, $"{bleDevice.UUID} is not GN");
                    return PairingType.NotPairable;
                }

                // Set before the first await so concurrent calls see the device as busy; every
                // return after this point clears it.
                IsConnected = true;

                List<IBLEService> services = null;

                try
                {
                    // The connect result is not checked; success is judged only by whether
                    // discovery then returns services.
                    var state = await bleDevice.Connect();
                    services = await bleDevice.DiscoverServices(GNServiceGuidList);
                }
                catch (Exception ex)
                {
                    LogUtils.SdkLog(this, ex);
                }

                // A failed connect or discovery leaves services null, so the device returns
                // Undecided.
                if (services == null || !services.Any())
                {
                    LogUtils.SdkLog(this, $"service count: {services?.Count()} for DeviceId: {bleDevice.UUID}");
                    IsConnected = false;
                    return PairingType.Undecided;
                }

                isP4P5 = true;

                try
                {
                foreach (var service in services)
                {
                    // Each returned service is asked for the same five characteristic UUIDs.
                    // Whichever ones it holds are handled by the branches below, in the order they
                    // are returned.
                    var characteristics = await service.DiscoverCharacteristics(GNCharacteristicsGuidList);
                    foreach (var characteristic in characteristics)
                    {
                        if (characteristic.UUID == GNHiSideCharacteristicGuid)
                        {
                            LogUtils.SdkLog(this, $"reading side characteristic");

                            // Data is only used when Read reports SUCCESS; a failed read leaves
                            // the advertisement field unchanged.
                            var result = await characteristic.Read();

                            if (result == BLEStatusCode.SUCCESS)
                            {
                                byte[] data = characteristic.Data;
                                if (data != null && data.Length > 0)
                                {
                                    // Any nonzero first byte means left.
                                    advertismentData.IsLeftSide = BitConverter.ToBoolean(data, 0);
                                }
                            }
                        }
                        else if (characteristic.UUID == GNOwnerIdCharacteristicGuid)
                        {
                            LogUtils.SdkLog(this, $"reading OwnNetworkId characteristic");

                            var result = await characteristic.Read();

                            if (result == BLEStatusCode.SUCCESS)
                            {
                                byte[] data = characteristic.Data ?? new byte[0];
                                // Ids shorter than 8 bytes are zero-padded and longer ones cut to
                                // 8, then read in machine byte order; for example bytes 01 02 on
                                // little-endian give 0x0201.
                                var numArray = new byte[8];
                                Array.Clear(numArray, 0, numArray.Length);
                                Array.Copy(data, numArray, Math.Min(data.Length, numArray.Length));
                                // For example, 8 bytes 10 00 00 00 00 00 00 00 on a little-endian
                                // device give 16, while an empty value gives 0.
                                advertismentData.OwnNetworkId = BitConverter.ToUInt64(numArray, 0);
                            }
                        }
                        else if (characteristic.UUID == GNOtherIdCharacteristicGuid)
                        {
                            LogUtils.SdkLog(this, $"reading OtherNetworkId characteristic");

                            var result = await characteristic.Read();

                            if (result == BLEStatusCode.SUCCESS)
                            {
                                byte[] data = characteristic.Data ?? new byte[0];
                                var numArray = new byte[8];
                                Array.Clear(numArray, 0, numArray.Length);
                                Array.Copy(data, numArray, Math.Min(data.Length, numArray.Length));
                                // This uses the same padding and byte order as OwnNetworkId above.
                                advertismentData.OtherNetworkId = BitConverter.ToUInt64(numArray, 0);
                            }
                        }
                        else if (characteristic.UUID == GNModelCharacteristicGuid)
                        {
                            LogUtils.SdkLog(this, $"reading Model characteristic");

                            var result = await characteristic.Read();

                            if (result == BLEStatusCode.SUCCESS)
                            {
                                // Model text overwrites the shortened local name.
                                advertismentData.ShortenedLocalName = System.Text.Encoding.UTF8.GetString(characteristic.Data, 0, characteristic.Data.Count());
                            }
                        }
                        else if (characteristic.UUID == GNFirmwareCharacteristicGuid)
                        {
                            LogUtils.SdkLog(this, $"reading Firmware characteristic");

                            var result = await characteristic.Read();

                            if (result == BLEStatusCode.SUCCESS)
                            {
                                // The firmware string is only logged and is not stored on the
                                // advertisement.
                                var tmp = System.Text.Encoding.UTF8.GetString(characteristic.Data, 0, characteristic.Data.Count());
                                LogUtils.SdkLog(this, $"converted FirmwareVersion {tmp}");
                            }
                        }
                    }
                }
                }
                catch (Exception ex)
                {
                    // A failed discovery or read leaves the device Undecided, as a failed connect
                    // does, so it is tried again on a later advertisement.
                    LogUtils.SdkLog(this, ex);
                    IsConnected = false;
                    return PairingType.Undecided;
                }
            }

          
            // This is reached both for advertisements that already carry an id and after a
            // completed GATT pass. On the first path IsConnected was never set, so clearing it
            // changes nothing.
            IsConnected = false;
            // BondFirst when GATT services were found, otherwise ConnectionManagerOnly.
            return isP4P5 ? PairingType.BondFirst : PairingType.ConnectionManagerOnly;
        }

        /// <summary>
        /// No preparation is done before scanning starts.
        /// </summary>
        public override void OnPreStart()
        {
        }
    }
}
