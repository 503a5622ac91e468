using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLE;
using BLE.HI;
using BLE.Remote;
using Xunit;

namespace Tests.BLE
{
    public class RemoteProxyTests
    {
        [Fact]
        public async Task RemoteManagerReadsAndWritesDeviceBehindProxy()
        {
            var battery = new Guid("24e1dff3-ae90-41bf-bfbd-2cf8df42bf87");
            var device = new InMemoryDevice();
            device.Add(GNConstants.LeaService, battery, 80);
            var host = new ProxyLink();
            var client = new ProxyLink { Other = host };
            host.Other = client;
            new BLEProxy(host, new InMemoryManager(device));
            var manager = (IBLEManager) await new RemoteManagerFactory(client).CreateInstance();

            var remote = manager.CreateDevice(device.UUID);
            Assert.Equal(BLEDeviceState.Connected, await remote.Connect(5000));
            var services = await remote.DiscoverServices(new List<Guid> { GNConstants.LeaService });
            var characteristic = (await services[0].DiscoverCharacteristics(new List<Guid> { battery }))[0];

            Assert.Equal(BLEStatusCode.SUCCESS, await characteristic.Read());
            Assert.Equal(new byte[] { 80 }, characteristic.Data);
            await characteristic.Write(new byte[] { 60 });
            Assert.Equal(new byte[] { 60 }, device[battery].Data);
        }

        // The two ends of a proxy connection, in memory: a command sent on one is data on the other.
        class ProxyLink : IBLEProxyConnection
        {
            public ProxyLink Other;
            public ManagerState State { get { return ManagerState.CONNECTED; } }
            public event ManagerStateChanged OnManagerStateChanged;
            public event BLEManagerData OnData;
            public void StartListening(string ip, int port = 8080) { }
            public void StopListening() { }
            public Task Connect(string ip, int port = 8080) { return Task.CompletedTask; }
            public void Disconnect() { }
            public void SendCommand(string command, byte[] payload = null) { Other.OnData?.Invoke(command, payload); }
            public void OnManagerSystemShutdown() { }
            public void OnManagerSystemReady() { }
        }

        class InMemoryManager : IBLEManager
        {
            readonly InMemoryDevice device;
            public InMemoryManager(InMemoryDevice device) { this.device = device; }
            public event BLEStateChanged OnStateChanged;
            public bool IsScanning { get { return false; } }
            public BLEState State { get { return BLEState.On; } }
            public PlatformOS Platform { get { return PlatformOS.Android; } }
            public Task<List<IBLEDevice>> RetrieveDevices(List<Guid> serviceUUIDs) { return Task.FromResult(new List<IBLEDevice> { device }); }
            public void StartScanning(FoundScannedDevice callback, List<Guid> serviceUUIDs = null) { }
            public void StopScanning() { }
            public IBLEDevice CreateDevice(Guid uuid) { return device; }
            public Task<BLEHostInformation> GetHostInformation() { return Task.FromResult(new BLEHostInformation()); }
            public void OnManagerSystemShutdown() { }
            public void OnManagerSystemReady() { }
        }
    }
}
