/*
 * Reads identity data from BLE hearing aids and groups the aids into hearing systems.
 * ReadConnectedHi takes one entry of the available device list, picks a service by its firmware
 * string, reads side, ids, serial and model, and appends a ConnectableHearingInstrument to the
 * caller's list. CreateHearingSystems then matches those entries by HiId and PartnerHiId and
 * builds HearingSystem objects through ParseHearingAid. The adapter and answer parser are resolved
 * once, in the static constructor, and every call shares them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Bluetooth.Adapter;
using Taltalin.Core.Bluetooth.Scanning;
using Taltalin.Core.Devices;
using Taltalin.Core.Utils;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Utils
{
    static class HiReader
    {
        static string LogTag = "HiReader";
        /// <summary>
        /// Set once by ResolveContainerObjects and shared by every call.
        /// </summary>
        private static ExtendedBleAdapter _bleAdapter;
        private static IBleAnswerParser _bleAnswerParser;

        /// <summary>
        /// Runs before HiReader is first used, so the container must already resolve both types by
        /// then; if resolving throws, every later use of HiReader fails with
        /// TypeInitializationException.
        /// </summary>
        static HiReader()
        {
            ResolveContainerObjects();
        }

        /// <summary>
        /// id is an index into currentlyAvailableDeviceList and is also stored as the new entry's
        /// Id. The method returns true only when every read and parse succeeded and the entry was
        /// appended; on any exception nothing is added and it returns false.
        /// </summary>
        internal static async Task<bool> ReadConnectedHi(int id, IList<IDevice> currentlyAvailableDeviceList, IList<ConnectableHearingInstrument> connectableDeviceList)
        {
            var isReadSuccessful = false;

            try
            {
                // The firmware string here, and the serial and model numbers later, are read from
                // this same service.
                var devInfoService = await _bleAdapter.GetService(currentlyAvailableDeviceList[id], "0000180A-0000-1000-8000-00805F9B34FB");

                var readFirmwareRevisionString = await _bleAdapter.GetCharacteristic(devInfoService, "00002A26-0000-1000-8000-00805F9B34FB");
                string firmwareString = _bleAnswerParser.Parse("00002A26-0000-1000-8000-00805F9B34FB", await _bleAdapter.Read(readFirmwareRevisionString));

                IService taltalinHiService;
                // A firmware string starting with "6." or "7." selects the V6 service; any other
                // string, for example "5.3.1", falls back to V5.
                if (firmwareString.StartsWith("6.") || firmwareString.StartsWith("7."))
                {
                    taltalinHiService = await _bleAdapter.GetService(currentlyAvailableDeviceList[id], HiInformation.TaltalinHiServiceV6);
                }
                else
                {
                    taltalinHiService = await _bleAdapter.GetService(currentlyAvailableDeviceList[id], HiInformation.TaltalinHiServiceV5);
                }



                var brand = EnumBrand.Unknown;
                // Each ManufacturerSpecificData record overwrites brand, so the last one wins;
                // with none, brand stays Unknown.
                foreach (var record in currentlyAvailableDeviceList[id].AdvertisementRecords)
                {
                    if (record.Type.ToString().Equals("ManufacturerSpecificData"))
                    {
                        brand = GetBrand(record.Data);
                    }
                }

                var earCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B8246C8-0F0C-40BB-B422-3770FA72A864");
                var hiIdCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B82F55D-0F0C-40BB-B422-3770FA72A864");
                var partnerHiIdCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B820369-0F0C-40BB-B422-3770FA72A864");
                var serialNumberCharacteristic = await _bleAdapter.GetCharacteristic(devInfoService, "00002A25-0000-1000-8000-00805F9B34FB");
                var modelNumberCharacteristic = await _bleAdapter.GetCharacteristic(devInfoService, "00002A24-0000-1000-8000-00805F9B34FB");


                // The reads run one after another, each awaited, and a failure in any of them
                // jumps to the catch blocks.
                var earValue = await _bleAdapter.Read(earCharacteristic);
                var hiIdValue = await _bleAdapter.Read(hiIdCharacteristic);
                var partnerHiIdValue = await _bleAdapter.Read(partnerHiIdCharacteristic);
                var serialNumberValue = await _bleAdapter.Read(serialNumberCharacteristic);
                var modelNumberValue = await _bleAdapter.Read(modelNumberCharacteristic);

                int leftRight = _bleAnswerParser.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864", earValue);
                string hiId = _bleAnswerParser.Parse("8B82F55D-0F0C-40BB-B422-3770FA72A864", hiIdValue);
                string partnerHiId = _bleAnswerParser.Parse("8B820369-0F0C-40BB-B422-3770FA72A864", partnerHiIdValue);
                string serialNumber = _bleAnswerParser.Parse("00002A25-0000-1000-8000-00805F9B34FB", serialNumberValue);
                string modelName = _bleAnswerParser.Parse("00002A24-0000-1000-8000-00805F9B34FB", modelNumberValue);
                // Only 0 means left; any other parsed value, for example 1, is taken as right.
                EnumEarSide side = (leftRight == 0 ? EnumEarSide.Left : EnumEarSide.Right);



                // Appending is the last step of the try, so a failed read never leaves a partial
                // entry. ConvertToHearingAidBrand turns a Taltalin brand into Unknown.
                connectableDeviceList.Add(new ConnectableHearingInstrument()
                {
                    Id = id,
                    HiId = hiId,
                    PartnerHiId = partnerHiId,
                    EarSide = side,
                    HiName = currentlyAvailableDeviceList[id].Name,
                    Guid = currentlyAvailableDeviceList[id].Id,
                    SerialNumber = serialNumber,
                    Brand = Converter.ConvertToHearingAidBrand(brand),
                    ModelNumber = modelName,
                    InternalDevice = currentlyAvailableDeviceList[id]
                });

                isReadSuccessful = true;
            }
            catch (InvalidOperationException e)
            {
                // The catches differ only in their message; each one logs the device name and the
                // exception and leaves isReadSuccessful false.
                Log.Error("InvalidOperationException occured in Read() at initail connection with" + currentlyAvailableDeviceList[id].Name);
                Log.Exception(e);
            }
            catch (CharacteristicReadException e)
            {
                Log.Error("CharacteristicReadException occured in Read() at initail connection with" + currentlyAvailableDeviceList[id].Name);
                Log.Exception(e);
            }
            catch (Exception e)
            {
                Log.Error("Unknown Exception occured in Read() at initail connection with" + currentlyAvailableDeviceList[id].Name);
                Log.Exception(e);
            }
            return isReadSuccessful;
        }

        /// <summary>
        /// Called only from the static constructor.
        /// </summary>
        private static void ResolveContainerObjects()
        {
            _bleAdapter = TelririaAutofacContainer.Resolve<ExtendedBleAdapter>();
            _bleAnswerParser = TelririaAutofacContainer.Resolve<IBleAnswerParser>();
        }

        internal static Task<HearingAid> CreateHearingAid(IDevice device)
        {
            return null;
        }

        /// <summary>
        /// A HearingSystem represents a hearing aid and its configuration.
        /// In case there are two connectableDevices they paired and grouped into one HearingSystem
        /// </summary>
        internal static IList<HearingSystem> CreateHearingSystems(IList<ConnectableHearingInstrument> connectableDeviceList)
        {
            // Indices of entries already used as the partner j of an earlier pair, so they are not
            // grouped a second time.
            IList<int> indices = new List<int>();
            IList<HearingSystem> hearingSystems = new List<HearingSystem>();

            for (int i = 0; i < connectableDeviceList.Count; i++)
            {

                // An empty PartnerHiId, or one equal to the aid's own HiId, marks a single aid,
                // which gets a system of its own.
                if (connectableDeviceList[i].PartnerHiId.Equals("") || connectableDeviceList[i].PartnerHiId.Equals(connectableDeviceList[i].HiId))
                {
                    var hearingAid = ParseHearingAid(connectableDeviceList[i]);
                    HearingSystemConfiguration configuration = new HearingSystemConfiguration
                    {
                        CoupledState = hearingAid.Side == EarSide.Left ? Coupled.RightLeft : Coupled.MonoRight
                    };

                    // Only the slot for the aid's side is filled and the other stays null; the
                    // side is always Left or Right here, because ConvertToTelririaEarSide returns
                    // nothing else.
                    HearingSystem hearingSystem = new HearingSystem
                    {
                        Configuration = configuration,
                        LeftHearingAid = hearingAid.Side == EarSide.Left ? hearingAid : null,
                        RightHearingAid = hearingAid.Side == EarSide.Right ? hearingAid : null
                    };
                    hearingSystems.Add(hearingSystem);                   
                }
                else
                {
                    if (indices.Contains(i))
                    {
                        continue;
                    }

                    bool paired = false;

                    // Searches the whole list from 0 for the first entry that names entry i as its
                    // partner; j never equals i here, because an aid naming itself took the branch
                    // above. Example: A (HiId "a", Partner "b") at 0 and B (HiId "b", Partner "a")
                    // at 1 give at i=0 a match at j=1, so one binaural system is added, 1 goes
                    // into indices, and i=1 is skipped.
                    for (int j = 0; j < connectableDeviceList.Count; j++)
                    {
                        if (connectableDeviceList[i].HiId.Equals(connectableDeviceList[j].PartnerHiId))
                        {
                            var hiEins = connectableDeviceList[i];
                            var hiZwei = connectableDeviceList[j];
                            var hiOne = ParseHearingAid(hiEins);
                            var hiTwo = ParseHearingAid(hiZwei);
                            var configuration = new HearingSystemConfiguration()
                            {
                                CoupledState = Coupled.Binaural
                            };

                            var hearingSystem = new HearingSystem()
                            {
                                Configuration = configuration,
                                LeftHearingAid = hiOne.Side == EarSide.Left ? hiOne : hiTwo,
                                RightHearingAid = hiOne.Side == EarSide.Right ? hiOne : hiTwo
                            };

                            hearingSystems.Add(hearingSystem);
                            // Only j is recorded, because the outer loop has already passed i.
                            indices.Add(j);

                            paired = true;
                            break;
                        }
                    }

                    // No entry names this aid as its partner, so it still gets a system with only
                    // its own side filled.
                    if (!paired)
                    {
                        var hiOne = ParseHearingAid(connectableDeviceList[i]);
                        var configuration = new HearingSystemConfiguration()
                        {
                            CoupledState = Coupled.Binaural
                        };

                        var hearingSystem = new HearingSystem()
                        {
                            Configuration = configuration,
                            LeftHearingAid = hiOne.Side == EarSide.Left ? hiOne : null,
                            RightHearingAid = hiOne.Side == EarSide.Right ? hiOne : null
                        };

                        hearingSystems.Add(hearingSystem);
                    }

                }
            }
            return hearingSystems;
        }

        /// <summary>
        /// Copies the fields one to one except the side, which becomes Left for a Foundation Left
        /// and Right for any other value.
        /// </summary>
        private static HearingAid ParseHearingAid(ConnectableHearingInstrument connectableDevice)
        {
            return new HearingAid
            {
                Brand = connectableDevice.Brand,
                Side = Converter.ConvertToTelririaEarSide(connectableDevice.EarSide),
                Model = connectableDevice.ModelNumber,
                Name = connectableDevice.HiName,
                SerialNumber = connectableDevice.SerialNumber,
                Guid = connectableDevice.Guid
            };
        }

        /// <summary>
        /// data[3] picks the brand. 0x08 gives TelririaSyleVo, 0x09 gives Telriria and 0x00 gives
        /// Taltalin; any other value leaves Unknown.
        /// </summary>
        private static EnumBrand GetBrand(byte[] data)
        {
            var brand = EnumBrand.Unknown;
            // With exactly 4 bytes, data[3] is read directly; with any other length, data[2] must
            // be 0x01. Example: 6 bytes with data[2]=0x01 and data[3]=0x09 give Telriria, while
            // the same bytes with data[2]=0x02 leave Unknown.
            if (data.Length == 4 || data[2] == 0x01)
            {
                switch (data[3])
                {
                    case 0x08:
                        brand = EnumBrand.TelririaSyleVo;
                        break;
                    case 0x09:
                        brand = EnumBrand.Telriria;
                        break;
                    case 0x00:
                        brand = EnumBrand.Taltalin;
                        break;
                    default:
                        break;
                }
            }
            return brand;
        }
    }
}
