/*
 * Builds a simulated IDevice whose service list is fixed at construction from one IMockData. The
 * side picks the left or right variants of the per-side services, and the firmware version picks
 * both the hearing instrument service class and its id. Every service gets this device and the
 * same mock data, so two sides built from one IMockData share it. Lookups just search that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Configuration;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Service;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.DeviceMock.Device
{
    /// <summary>
    /// A simulated hearing instrument of one side (0 left, 1 right) built from the mock data: the
    /// device information, battery, Taltalin HI (firmware 5 or 6 layout, after the mock firmware
    /// version), bonding, terminal IO, programming and MFi services. It is always in reach and
    /// connected.
    /// </summary>
    public class MockDevice : IDevice
    {
        private readonly IList<IService> _services;

        /// <summary>
        /// Any side other than 0 builds the right-hand variants, not only 1.
        /// </summary>
        public MockDevice(Guid id, int side, IMockData mockData)
        {
            Id = id;
            var isLeft = side == 0;
            Name = isLeft ? mockData.DeviceNameLeft : mockData.DeviceNameRight;
            // Only the text before the first dot is compared: "5.2.1" gives "5" and so the
            // firmware 5 classes, while "6.0" gives the firmware 6 ones. A null version also
            // counts as firmware 6, because null differs from "5".
            var isFirmware6 = mockData.FirmwareVersion?.Split('.')[0].Trim() != "5";
            // The hearing instrument service's id follows the firmware as Services.TaltalinHi takes
            // it: "6." and "7." the firmware 6 one, any other (an older firmware too) the firmware 5 one.
            var firmware = mockData.FirmwareVersion ?? "";
            // For example "6.1" takes TaltalinHiServiceV6 and "5.4" takes TaltalinHiServiceV5. A
            // null version became empty text above and so takes V5.
            var hiService = Guid.Parse(firmware.StartsWith("6.") || firmware.StartsWith("7.") ? HiInformation.TaltalinHiServiceV6 : HiInformation.TaltalinHiServiceV5);

            // The order here is the order GetServicesAsync hands out. Each service is given this
            // device while it is still being constructed, after Id and Name are set.
            _services = new List<IService>
            {
                isLeft
                    ? new MockDeviceInformationServiceLeft(Guid.Parse(Services.DeviceInformation), "DeviceInformationService", this, mockData)
                    : new MockDeviceInformationServiceRight(Guid.Parse(Services.DeviceInformation), "DeviceInformationService", this, mockData),
                isLeft
                    ? new MockBatteryServiceLeft(Guid.Parse(Services.BatteryService), "BatteryService", this, mockData)
                    : new MockBatteryServiceRight(Guid.Parse(Services.BatteryService), "BatteryService", this, mockData),
                isFirmware6
                    ? (isLeft ? new MockFW6ServiceLeft(hiService, "TaltalinHiService", this, mockData) : new MockFW6ServiceRight(hiService, "TaltalinHiService", this, mockData))
                    : (isLeft ? new MockFW5ServiceLeft(hiService, "TaltalinHiService", this, mockData) : new MockFW5ServiceRight(hiService, "TaltalinHiService", this, mockData)),
                new MockBondingService(Guid.Parse(Services.TaltalinBonding), "TaltalinBondingService", this, mockData),
                new MockTerminalIoService(Guid.Parse(Services.TaltalinTerminalIo), "TaltalinTerminalIoService", this, mockData),
                new MockProgrammingService(Guid.Parse(Services.TaltalinProgrammingService), "TaltalinProgrammingService", this, mockData),
                new MockMfiService(Guid.Parse(Services.Mfi), "MfiService", this, mockData),
                new MockMfiAuthenticationService(Guid.Parse(Services.MfiAuthentication), "MfiAuthenticationService", this, mockData)
            };
        }

        public Guid Id { get; }
        public string Name { get; }
        /// <summary>
        /// The mock always reports a fixed strong signal, the connected state, no native handle and
        /// no advertisement records.
        /// </summary>
        public int Rssi => -50;
        public object NativeDevice => null;
        public DeviceState State => DeviceState.Connected;
        public IList<AdvertisementRecord> AdvertisementRecords { get; } = new List<AdvertisementRecord>();

        public Task<IList<IService>> GetServicesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Hands out the internal list itself, so a caller that changes it changes this
            // device's services.
            return Task.FromResult(_services);
        }

        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Null when no service has that id; when several do, the first in list order.
            return Task.FromResult(_services.FirstOrDefault(s => s.Id == id));
        }
    }
}
