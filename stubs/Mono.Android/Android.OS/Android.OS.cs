// Stand-in for Android.OS (Mono.Android): the main Looper (a thread of its own running posted work
// in order, with a SynchronizationContext so awaits in posted work come back to it), Handler,
// Bundle, Build, Environment and ParcelUuid.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public sealed class Looper : Java.Lang.Object
    {
        /// <summary>
        /// The main looper runs on a background thread of its own, made on first use, not on the
        /// process's main thread as Android's does.
        /// </summary>
        static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper("main"));

        public static Looper MainLooper => main.Value;

        /// <summary>The looper of the calling thread, or null on a thread without one.</summary>
        public static Looper MyLooper() => current;

        [ThreadStatic] static Looper current;

        readonly List<(long due, long seq, Action work, Handler owner)> queue = new List<(long, long, Action, Handler)>();
        long sequence;

        Looper(string name)
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = name };
            Thread.Start();
        }

        public Thread Thread { get; }

        internal void Enqueue(Action work, long delayMillis, Handler owner = null)
        {
            lock (queue)
            {
                long due = System.Environment.TickCount64 + Math.Max(0, delayMillis);
                int i = queue.FindIndex(e => e.due > due);
                queue.Insert(i < 0 ? queue.Count : i, (due, sequence++, work, owner));
                Monitor.Pulse(queue);
            }
        }

        internal void Remove(Action work)
        {
            lock (queue)
                queue.RemoveAll(e => e.work == work);
        }

        internal void RemoveAll(Handler owner)
        {
            lock (queue)
                queue.RemoveAll(e => e.owner == owner);
        }

        void Loop()
        {
            current = this;
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            while (true)
            {
                Action work;
                lock (queue)
                {
                    while (queue.Count == 0 || queue[0].due > System.Environment.TickCount64)
                        Monitor.Wait(queue, queue.Count == 0 ? Timeout.Infinite : (int)Math.Max(1, queue[0].due - System.Environment.TickCount64));
                    work = queue[0].work;
                    queue.RemoveAt(0);
                }
                try
                {
                    work();
                }
                catch (System.Exception e)
                {
                    // An uncaught exception on the main thread ends an Android app; here it is
                    // reported and the loop goes on.
                    Console.Error.WriteLine("Uncaught exception on looper " + Thread.Name + ": " + e);
                }
            }
        }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper looper;
            public LooperContext(Looper looper) { this.looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(() => d(state), 0);
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        /// <summary>A handler on the calling thread's looper (the main one where the thread has none).</summary>
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        protected Handler(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            looper = Looper.MyLooper() ?? Looper.MainLooper;
        }

        public Looper Looper => looper;

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(Action action, long delayMillis)
        {
            looper.Enqueue(action, delayMillis, this);
            return true;
        }

        /// <summary>
        /// Removes that action whichever handler posted it; Android's removeCallbacks removes only
        /// this handler's posts.
        /// </summary>
        public void RemoveCallbacks(Action action) => looper.Remove(action);

        /// <summary>With a null token, takes off all the work this handler posted that has not run.</summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            // A non-null token is ignored here, whereas Android removes the callbacks and messages
            // posted with that token.
            if (token == null)
                looper.RemoveAll(this);
        }
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutInt(string key, int value) => values[key] = value;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public void PutParcelable(string key, IParcelable value) => values[key] = value;
        public IParcelable GetParcelable(string key) => values.TryGetValue(key, out var v) ? v as IParcelable : null;
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
        public void PutBoolean(string key, bool value) => values[key] = value;
        public void PutLong(string key, long value) => values[key] = value;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public void PutByteArray(string key, byte[] value) => values[key] = value;
        public byte[] GetByteArray(string key) => values.TryGetValue(key, out var v) ? v as byte[] : null;
        public bool IsEmpty => values.Count == 0;
        internal void PutAll(Bundle other)
        {
            foreach (var entry in other.values)
                values[entry.Key] = entry.Value;
        }
        public long GetLong(string key, long defaultValue) => values.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
        public bool GetBoolean(string key, bool defaultValue) => values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
    }

    /// <summary>The device the host plays: a recent phone.</summary>
    public static class Build
    {
        /// <summary>
        /// These are settable fixed values, where Android's Build fields are read-only and report
        /// the real device.
        /// </summary>
        public static string Manufacturer { get; set; } = "Generic";
        public static string Model { get; set; } = "Android host";
        public static string RadioVersion { get; set; } = "";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
            public static string Sdk => ((int)SdkInt).ToString();
            public static string Release { get; set; } = "10";
            public static string Codename { get; set; } = "REL";
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        static string ExternalStorage => System.IO.Path.Combine(Android.Host.HostEnvironment.DataDirectory, "sdcard");

        /// <summary>The public folders exist on a device, so they are made on first use.</summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = System.IO.Path.Combine(ExternalStorage, type);
            // Android does not create this directory, and it may not exist yet; this stub makes
            // it, under the host's data folder.
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public sealed class ParcelUuid : Java.Lang.Object, IParcelable
    {
        public ParcelUuid(Java.Util.UUID uuid) { Uuid = uuid; }

        public Java.Util.UUID Uuid { get; }

        public override string ToString() => Uuid.ToString();
    }
}
