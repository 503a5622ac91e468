// Part of the Android stand-in, not of the app: the host runner. It does what Android does when the
// user opens the app -- creates the app's MainApplication, calls OnCreate and starts the launcher
// activity (SplashActivity) -- and then performs the user's actions given on the command line,
// printing the current activity, its fragments and its shown views after each (the app's own log
// lines go to standard error):
//   tap <id>            tap the view with that id name
//   type <id> <text>    type the text into the view
//   back                press back
//   press <button>      press a button of the newest dialog (Positive, Negative, Neutral)
//   wait <ms>           let the app work for that long
using System;
using System.Threading;
using Android.Host;
using Android.Runtime;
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
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(HostEnvironment.DataDirectory, "Documents"));
            Environment.SetEnvironmentVariable("HOME", HostEnvironment.DataDirectory);
            Lifecycle.StartApplication(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            Lifecycle.Start<SplashActivity>();
            Settle();
            screen.WriteLine(Lifecycle.Describe());
            foreach (var action in args)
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
                        case "wait": Thread.Sleep(int.Parse(words[1])); break;
                        default: screen.WriteLine("unknown action"); return 2;
                    }
                }
                catch (InvalidOperationException e)
                {
                    screen.WriteLine(e.Message);
                    return 1;
                }
                Settle();
                screen.WriteLine(Lifecycle.Describe());
            }
            return 0;
        }

        /// <summary>Lets the app's posted and awaited work run before the screen is read.</summary>
        static void Settle()
        {
            Thread.Sleep(500);
            Lifecycle.Idle();
        }
    }
}
