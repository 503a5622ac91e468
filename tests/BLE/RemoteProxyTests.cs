/*
 * Runs the remote BLE manager against the Android manager through an in-memory proxy, and checks
 * that reads, writes and a refused write all cross it. The two ProxyLink ends are cross-linked, so
 * each SendCommand on one end arrives as OnData on the other. The proxy sits on the host end, and
 * the remote manager factory uses the client end.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Host;
using BLE;
using BLE.Droid;
using BLE.HI;
using BLE.Remote;
using Xunit;

namespace Tests.BLE
{
    [Collection("Android host")]
    public class RemoteProxyTests
    {
        [Fact]
        public async Task RemoteManagerReadsAndWritesHearingAidBehindProxy()
        {
            var (aid, _, peripheral) = await CharacteristicsPlatformTests.Find(new HearingAidSettings { BatteryLevel = 80 });
            var host = new ProxyLink();
            var client = new ProxyLink { Other = host };
            // Both ends need Other set before any command is sent, because SendCommand goes
            // through it.
            host.Other = client;
            new BLEProxy(host, (IBLEManager) await new BLEDroidManagerFactory(Android.App.Application.Context).CreateInstance());
            var manager = (IBLEManager) await new RemoteManagerFactory(client).CreateInstance();

            var remote = manager.CreateDevice(aid.UUID);
            Assert.Equal(BLEDeviceState.Connected, await remote.Connect(5000));
            // The simulated aid was created with battery level 80, so the value read through the
            // proxy must be that single byte.
            var battery = await Characteristic(remote, GNConstants.LeaService, SimulatedHearingAid.BatteryLevel);
            Assert.Equal(BLEStatusCode.SUCCESS, await battery.Read());
            Assert.Equal(new byte[] { 80 }, battery.Data);

            var volume = await Characteristic(remote, GNConstants.GNService, SimulatedHearingAid.MicAttenuation);
            Assert.Equal(BLEStatusCode.SUCCESS, await volume.Write(new byte[] { 6 }));
            // The value is checked on the simulated peripheral itself, which shows the write went
            // from client to host to radio.
            Assert.Equal(new byte[] { 6 }, peripheral.Find(SimulatedHearingAid.MicAttenuation).Value);
            // The aid refuses writes to the battery characteristic, and that failure reaches the
            // remote caller as a BLEDeviceException.
            await Assert.ThrowsAnyAsync<BLEDeviceException>(() => battery.Write(new byte[] { 60 }));
        }

        static async Task<IBLECharacteristics> Characteristic(IBLEDevice device, Guid service, Guid uuid)
        {
            var services = await device.DiscoverServices(new List<Guid> { service });
            // Takes the first service and the first characteristic, relying on the discovery
            // filters to return the requested one; an empty result throws.
            return (await services[0].DiscoverCharacteristics(new List<Guid> { uuid }))[0];
        }

        // The two ends of a proxy connection, in memory: a command sent on one is data on the other.
        class ProxyLink : IBLEProxyConnection
        {
            public ProxyLink Other;
            /// <summary>
            /// The state is always connected and the events are never raised, so the remote manager
            /// sees a link that is up from the start.
            /// </summary>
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
    }
}
