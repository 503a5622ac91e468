// Part of the Android stand-in, not of the app: the host runner. It does what Android does when the
// user opens the app -- creates the app's MainApplication, calls OnCreate and starts the activity
// marked MainLauncher -- with a binaural pair of the app's brand in range and the backend stand-in
// (CloudServer) on 127.0.0.1; the app's data and the phone's bonds stay in appdata/ beside it from
// one run to the next. It then performs the user's actions given as arguments (or on
// standard input, one a line), printing the current activity, its fragments and its shown views
// after each (the app's own log lines go to standard error):
//   tap <id>            tap the view with that id name (or the row it lies in)
//   type <id> <text>    type the text into the view
//   check <id>          tap the check box or switch (it toggles)
//   seek <id> <value>   drag the slider to the value
//   back                press back
//   press <button>      press a button of the newest dialog (Positive, Negative, Neutral)
//   wait <ms>           let the app work for that long
//   show                show the screen again
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Widget;
using Foundation.Core.BusinessLayer.Configuration;
using Telriria.Droid;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            // On Android the app's personal and documents folders lie in its private data folder.
            Directory.CreateDirectory(Path.Combine(HostEnvironment.DataDirectory, "Documents"));
            Environment.SetEnvironmentVariable("HOME", HostEnvironment.DataDirectory);
            var server = CloudServer.CloudServerApp.Create(new[] { "--CloudServer:Port=0" });
            server.StartAsync().GetAwaiter().GetResult();
            // The app reaches the backend through a downloaded copy of its URL configuration naming the server's port.
            var urls = new DownloadedCopy("region-emea/country-cross/urls");
            urls.Save("config.urls.json", urls.LoadFromStaticAsset("config.urls.json").Replace("127.0.0.1:5080", "127.0.0.1:" + new Uri(server.Urls.First()).Port));
            Telriria.App.RefreshUrlFactory();
            Telriria.App.RefreshConnectionHandler();
            PairInRange();
            Lifecycle.StartApplication(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            var launcher = typeof(MainApplication).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application.Context.StartActivity(new Intent(Application.Context, launcher));
            Settle();
            screen.WriteLine(Lifecycle.Describe());
            int result = 0;
            foreach (var action in args.Length > 0 ? args : Lines())
            {
                screen.WriteLine();
                screen.WriteLine("> " + action);
                var words = action.Split(' ', 3);
                try
                {
                    switch (words[0])
                    {
                        case "tap": Lifecycle.Tap(words[1]); break;
                        case "type": Lifecycle.Type(words[1], words.Length > 2 ? words[2] : ""); break;
                        case "back": Lifecycle.Back(); break;
                        case "press": Lifecycle.Press(Enum.Parse<Android.Content.DialogButtonType>(words[1], true)); break;
                        case "check": Lifecycle.Run(() => ((CompoundButton)Lifecycle.Find(words[1])).PerformClick()); break;
                        case "seek": Lifecycle.Run(() => ((SeekBar)Lifecycle.Find(words[1])).Drag(int.Parse(words[2]))); break;
                        case "wait": Thread.Sleep(int.Parse(words[1])); break;
                        case "show": break;
                        default: screen.WriteLine("unknown action"); result = 2; continue;
                    }
                }
                catch (Exception e) when (e is InvalidOperationException || e is InvalidCastException || e is FormatException || e is IndexOutOfRangeException)
                {
                    screen.WriteLine(e.Message);
                    result = 1;
                    continue;
                }
                Settle();
                screen.WriteLine(Lifecycle.Describe());
            }
            // The phone keeps its bonds when the app ends.
            File.WriteAllLines(Bonds, SimulatedBluetooth.Peripherals.Where(p => p.BondState == Android.Bluetooth.Bond.Bonded).Select(p => p.Address));
            server.StopAsync().GetAwaiter().GetResult();
            return result;
        }

        static IEnumerable<string> Lines()
        {
            for (string line; (line = Console.ReadLine()) != null;)
                yield return line;
        }

        /// <summary>The radio on and a binaural pair of the app's brand switched on nearby, advertising as the brand's aids do (with their own firmware, or the one given).</summary>
        public static void PairInRange(string firmware = null)
        {
            SimulatedBluetooth.Reset();
            // Reset sets the radio on without its broadcast; Bluetooth's listeners follow the broadcasts.
            SimulatedBluetooth.SetEnabled(false);
            SimulatedBluetooth.SetEnabled(true);
            var data = new BluetoothLE.Core.DeviceMock.Data.MockData();
            data.FirmwareVersion = firmware ?? data.FirmwareVersion;
            data.ConfigurationFile.BrandCode = (byte)EnumBrand.Telriria;
            data.ConfigurationFile.ARCEnabled = 1;
            data.ConfigurationFile.IntelliLookAvailable = 1;
            // The brand's company id, the hearing instrument service and the MFi service.
            var record = new byte[] { 5, 0xFF, 0x95, 0x02, 0x01, (byte)EnumBrand.Telriria, 17, 0x07 }
                .Concat(Convert.FromHexString("8B8215720F0C40BBB4223770FA72A864").Reverse())
                .Concat(new byte[] { 17, 0x06 }).Concat(Convert.FromHexString("7D74F4BDC74A4431862CCCE884371592")).ToArray();
            Plugin.BLE.Android.SimulatedDevices.Add(new BluetoothLE.Core.DeviceMock.Device.MockDevice(Guid.NewGuid(), 0, data), data.MACAdressLeft, record);
            Plugin.BLE.Android.SimulatedDevices.Add(new BluetoothLE.Core.DeviceMock.Device.MockDevice(Guid.NewGuid(), 1, data), data.MACAdressRight, record);
            foreach (var aid in SimulatedBluetooth.Peripherals.Where(p => File.Exists(Bonds) && File.ReadAllLines(Bonds).Contains(p.Address)))
                aid.BondState = Android.Bluetooth.Bond.Bonded;
        }

        /// <summary>The phone's bonded devices (their addresses), which outlive the app's runs.</summary>
        static string Bonds => Path.Combine(HostEnvironment.DataDirectory, "bonded");

        /// <summary>Writes over the shipped file, as a download does.</summary>
        class DownloadedCopy : FileProviderLib.FileProvider
        {
            public DownloadedCopy(string folder) : base(folder) { }

            public override bool ShouldSave(string filename, string content) => true;
        }

        /// <summary>Lets the app's posted and awaited work run before the screen is read.</summary>
        static void Settle()
        {
            Thread.Sleep(500);
            Lifecycle.Idle();
        }
    }
}
