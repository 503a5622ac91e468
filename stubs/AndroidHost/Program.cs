// Part of the Android stand-in, not of the app: the host runner. It does what Android does when the
// user opens the app -- creates the app's MainApplication, calls OnCreate and starts the activity
// marked MainLauncher -- with a binaural pair of the app's brand in range (or what the options
// before the actions say) and the backend stand-in (CloudServer) on 127.0.0.1; the app's data,
// the phone's bonds and the permissions granted stay in appdata/ beside it from one run to the
// next. It then performs the user's actions given as arguments (or on standard input, one a
// line), printing the current activity, its fragments and its shown views after each, and the
// intents handed to other apps (the app's own log lines go to standard error). A view is named
// by its id or, in quotes, by its shown text; the topmost screen's view is taken.
//   --no-aids           (option) no hearing aids in range
//   --firmware <v>      (option) the pair of the app's brand with that firmware
//   --brand <b>         (option) taltalin, gn, norlebex or belmerex: that brand's aids in range
//   tap <view>          tap the view (or the row it lies in)
//   type <view> <text>  type the text into the view
//   check <view>        tap the check box or switch (it toggles)
//   seek <view> <value> drag the slider to the value
//   swipe <view> left|right  swipe the pager to its next (left) or previous (right) page
//   back                press back
//   press <button>      press a button of the newest dialog (Positive, Negative, Neutral)
//   bluetooth off|on    switch the phone's Bluetooth
//   range out|in        carry the hearing aids out of radio range and back
//   location <lat> <lon> the phone's position fix
//   wait <ms>           let the app work for that long
//   show                show the screen again
using System;
using System.Collections.Generic;
using System.Globalization;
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
            int first = 0;
            string firmware = null, brand = "taltalin";
            bool aids = true;
            for (; first < args.Length && args[first].StartsWith("--"); first++)
            {
                if (args[first] == "--no-aids")
                    aids = false;
                else if (args[first] == "--firmware" && first + 1 < args.Length)
                    firmware = args[++first];
                else if (args[first] == "--brand" && first + 1 < args.Length)
                    brand = args[++first];
                else
                {
                    screen.WriteLine("unknown option " + args[first]);
                    return 2;
                }
            }
            if (!aids)
                NothingInRange();
            else if (brand == "taltalin")
                PairInRange(firmware);
            else if (!BrandInRange(brand))
            {
                screen.WriteLine("unknown brand " + brand);
                return 2;
            }
            // Android keeps the permissions the user granted from one start of the app to the next.
            if (File.Exists(Permissions))
                HostEnvironment.GrantedPermissions.UnionWith(File.ReadAllLines(Permissions));
            Lifecycle.StartApplication(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            var launcher = typeof(MainApplication).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application.Context.StartActivity(new Intent(Application.Context, launcher));
            Settle();
            screen.WriteLine(Lifecycle.Describe());
            int result = 0;
            int handedOn = Lifecycle.OtherApps.Count;
            foreach (var action in args.Length > first ? args.Skip(first) : Lines())
            {
                screen.WriteLine();
                screen.WriteLine("> " + action);
                var words = Words(action);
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
                        case "swipe": Lifecycle.Swipe(words[1], words[2] == "left" ? 1 : words[2] == "right" ? -1 : throw new FormatException("left or right")); break;
                        case "bluetooth": SimulatedBluetooth.SetEnabled(OnOff(words[1], "on", "off")); break;
                        case "range":
                            foreach (var peripheral in SimulatedBluetooth.Peripherals)
                                peripheral.InRange = OnOff(words[1], "in", "out");
                            break;
                        case "location": SimulatedLocation.MoveTo(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture)); break;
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
                lock (Lifecycle.OtherApps)
                    for (; handedOn < Lifecycle.OtherApps.Count; handedOn++)
                        screen.WriteLine("→ " + Lifecycle.OtherApps[handedOn].Action + " " + Lifecycle.OtherApps[handedOn].Data);
            }
            // The phone keeps its bonds when the app ends, those of devices out of range too.
            var nearby = SimulatedBluetooth.Peripherals;
            File.WriteAllLines(Bonds, (File.Exists(Bonds) ? File.ReadAllLines(Bonds) : new string[0]).Where(a => nearby.All(p => p.Address != a))
                .Concat(nearby.Where(p => p.BondState == Android.Bluetooth.Bond.Bonded).Select(p => p.Address)));
            File.WriteAllLines(Permissions, HostEnvironment.GrantedPermissions);
            server.StopAsync().GetAwaiter().GetResult();
            return result;
        }

        /// <summary>The action's words: its name, the view (a quoted text is one word, quotes kept) and the rest.</summary>
        static string[] Words(string action)
        {
            var words = action.Split(' ', 2);
            if (words.Length < 2 || !words[1].StartsWith('"') || words[1].IndexOf('"', 1) < 0)
                return action.Split(' ', 3);
            int end = words[1].IndexOf('"', 1) + 1;
            var rest = words[1][end..].TrimStart();
            return rest.Length > 0 ? new[] { words[0], words[1][..end], rest } : new[] { words[0], words[1][..end] };
        }

        static bool OnOff(string word, string on, string off) => word == on || (word == off ? false : throw new FormatException(on + " or " + off));

        static IEnumerable<string> Lines()
        {
            for (string line; (line = Console.ReadLine()) != null;)
                yield return line;
        }

        /// <summary>The radio on and a binaural pair of the app's brand switched on nearby, advertising as the brand's aids do (with their own firmware, or the one given), offering the spatial configurator in full (IntelliLook and SideLook).</summary>
        public static void PairInRange(string firmware = null)
        {
            NothingInRange();
            var data = new BluetoothLE.Core.DeviceMock.Data.MockData();
            data.FirmwareVersion = firmware ?? data.FirmwareVersion;
            data.ConfigurationFile.BrandCode = (byte)EnumBrand.Telriria;
            data.ConfigurationFile.ARCEnabled = 1;
            data.ConfigurationFile.IntelliLookAvailable = 1;
            data.ConfigurationFile.SideLookAvailable = 1;
            // The brand's company id, the hearing instrument service and the MFi service.
            var record = new byte[] { 5, 0xFF, 0x95, 0x02, 0x01, (byte)EnumBrand.Telriria, 17, 0x07 }
                .Concat(Convert.FromHexString("8B8215720F0C40BBB4223770FA72A864").Reverse())
                .Concat(new byte[] { 17, 0x06 }).Concat(Convert.FromHexString("7D74F4BDC74A4431862CCCE884371592")).ToArray();
            Plugin.BLE.Android.SimulatedDevices.Add(new BluetoothLE.Core.DeviceMock.Device.MockDevice(Guid.NewGuid(), 0, data), data.MACAdressLeft, record);
            Plugin.BLE.Android.SimulatedDevices.Add(new BluetoothLE.Core.DeviceMock.Device.MockDevice(Guid.NewGuid(), 1, data), data.MACAdressRight, record);
            KeepBonds();
        }

        /// <summary>The radio on and no hearing aid in range.</summary>
        static void NothingInRange()
        {
            SimulatedBluetooth.Reset();
            // Reset sets the radio on without its broadcast; Bluetooth's listeners follow the broadcasts.
            SimulatedBluetooth.SetEnabled(false);
            SimulatedBluetooth.SetEnabled(true);
        }

        /// <summary>
        /// The radio on and another brand's aids nearby, as the brand's tests make them: GN one aid with
        /// its P5 fitting values, allowing the remote firmware update, Norlebex and Belmerex a binaural
        /// pair with their company ids (Belmerex's advertising its service first). False for a brand it
        /// does not know.
        /// </summary>
        static bool BrandInRange(string brand)
        {
            NothingInRange();
            if (brand == "gn")
            {
                var aid = SimulatedHearingAid.Add(new HearingAidSettings { RemoteFirmwareUpdate = true });
                aid.Find(new Guid("00002a50-0000-1000-8000-00805f9b34fb")).Value = new byte[] { 1, 0x89, 0, 0, 0, 0, 0 };
                aid.Find(new Guid("df21400b-2515-4fdb-8886-f12c4d67927c")).Value = new byte[2];
                aid.Find(new Guid("df21100c-2515-4fdb-8886-f12c4d67927c")).Value = new byte[28];
            }
            else if (brand == "norlebex")
            {
                SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:01:01", Name = "Left aid", CompanyId = 642, Serial = new byte[] { 1, 2, 3, 4, 5 }, BatteryLevel = 70, AvailablePrograms = new byte[] { 1, 8 }, UsageSeconds = 7200 });
                SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:01:02", Name = "Right aid", CompanyId = 642, IsLeft = false, Serial = new byte[] { 1, 2, 3, 4, 6 }, AvailablePrograms = new byte[] { 1, 8 } });
            }
            else if (brand == "belmerex")
            {
                var left = SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:02:01", Name = "Left aid", CompanyId = 263, Serial = new byte[] { 2, 2, 3, 4, 5 }, AvailablePrograms = new byte[] { 1, 8 } });
                var right = SimulatedHearingAid.Add(new HearingAidSettings { Address = "00:1A:7D:00:02:02", Name = "Right aid", CompanyId = 263, IsLeft = false, Serial = new byte[] { 2, 2, 3, 4, 6 }, AvailablePrograms = new byte[] { 1, 8 } });
                // A service list with the Belmerex service, after the flags.
                var service = new byte[] { 17, 0x07 }.Concat(Convert.FromHexString(Com.Belmerex.Sdk.SDK.ServiceUuid.Replace("-", "")).Reverse()).ToArray();
                foreach (var aid in new[] { left, right })
                    aid.ScanRecord = aid.ScanRecord.Take(3).Concat(service).Concat(aid.ScanRecord.Skip(3)).ToArray();
            }
            else
                return false;
            KeepBonds();
            return true;
        }

        /// <summary>The aids the phone bonded with in an earlier run are bonded still.</summary>
        static void KeepBonds()
        {
            foreach (var aid in SimulatedBluetooth.Peripherals.Where(p => File.Exists(Bonds) && File.ReadAllLines(Bonds).Contains(p.Address)))
                aid.BondState = Android.Bluetooth.Bond.Bonded;
        }

        /// <summary>The phone's bonded devices (their addresses), which outlive the app's runs.</summary>
        static string Bonds => Path.Combine(HostEnvironment.DataDirectory, "bonded");

        /// <summary>The permissions granted to the app, which outlive its runs.</summary>
        static string Permissions => Path.Combine(HostEnvironment.DataDirectory, "permissions");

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
