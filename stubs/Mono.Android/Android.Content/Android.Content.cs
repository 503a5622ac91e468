// Stand-in for Android.Content (Mono.Android): Context with its system services, broadcasts
// delivered on the main looper to the receivers whose filter matches, Intents with extras, and
// SharedPreferences kept in memory and in a file per store under the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";

        protected Context() { }
        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        // One instance of each service for the process, as the system holds them.
        static readonly Dictionary<string, Func<Java.Lang.Object>> serviceFactories = new Dictionary<string, Func<Java.Lang.Object>>
        {
            { BluetoothService, () => new Android.Bluetooth.BluetoothManager() },
            { ConnectivityService, () => new Android.Net.ConnectivityManager() },
            { LocationService, () => new Android.Locations.LocationManager() },
            { InputMethodService, () => new Android.Views.InputMethods.InputMethodManager() },
        };
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
                return Android.Views.LayoutInflater.From(this);
            lock (services)
            {
                if (!services.TryGetValue(name, out var service) && serviceFactories.TryGetValue(name, out var create))
                    services[name] = service = create();
                return service;
            }
        }

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual string PackageName => Android.Host.HostEnvironment.PackageName;

        public virtual Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();

        static readonly Android.Content.Res.Resources resources = new Android.Content.Res.Resources();
        public virtual Android.Content.Res.Resources Resources => resources;

        public virtual Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id);

        /// <summary>The attributes of a styleable as the layout element gives them.</summary>
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
            => new Android.Content.Res.TypedArray(this, set, attrs);

        public Android.Content.PM.Permission CheckSelfPermission(string permission)
        {
            lock (Android.Host.HostEnvironment.GrantedPermissions)
                return Android.Host.HostEnvironment.GrantedPermissions.Contains(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        // Receivers registered in the process, in registration order.
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();

        /// <summary>Starts the activity the intent names (the host's activity stack).</summary>
        public virtual void StartActivity(Intent intent) => Android.Host.Lifecycle.Launch(intent, null, null);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add((receiver, filter, this));
            // Always returns null, where Android returns the current sticky broadcast that matches
            // the filter, if there is one.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.receiver == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        /// <summary>Each matching receiver gets the intent on the main thread.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> matching;
            lock (receivers)
                matching = receivers.Where(r => r.filter.HasAction(intent.Action)).ToList();
            var handler = new Handler(Looper.MainLooper);
            foreach (var r in matching)
                handler.Post(() => r.receiver.OnReceive(r.context, intent));
        }
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
    }

    /// <summary>
    /// The content providers the app reaches: the calendar's events (Android.Host.SimulatedCalendar),
    /// readable only with the calendar permissions. Columns are "_id" or "MAX(_id) as &lt;alias&gt;";
    /// a selection is "_id = ?".
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        const string ReadCalendar = "android.permission.READ_CALENDAR", WriteCalendar = "android.permission.WRITE_CALENDAR";

        static IList<long> Events(Android.Net.Uri uri, string permission, out long? id)
        {
            var events = Android.Provider.CalendarContract.Events.ContentUri.ToString();
            var text = uri.ToString();
            if (!text.StartsWith(events))
                throw new Java.Lang.IllegalArgumentException("Unknown URL " + uri);
            lock (Android.Host.HostEnvironment.GrantedPermissions)
                if (!Android.Host.HostEnvironment.GrantedPermissions.Contains(permission))
                    throw new Java.Lang.SecurityException("Permission Denial: requires " + permission);
            id = text.Length > events.Length ? long.Parse(text.Substring(events.Length + 1)) : (long?)null;
            return Android.Host.SimulatedCalendar.EventIds;
        }

        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            long? id;
            List<long> ids;
            var events = Events(uri, ReadCalendar, out id);
            lock (events)
                ids = events.Where(e => id == null || e == id).ToList();
            // Any other selection is ignored, and so is the sort order, whereas Android hands both
            // to the provider, which applies them as SQL.
            if (selection == "_id = ?")
                ids = ids.Where(e => e.ToString() == selectionArgs[0]).ToList();
            // A null projection throws here; on Android, a null projection returns all columns.
            var columns = projection.Select(p => p.Contains(" as ") ? p.Substring(p.IndexOf(" as ") + 4).Trim() : p).ToArray();
            if (projection.All(p => p.StartsWith("MAX(")))
                return new Android.Database.RowCursor(columns, new List<long?[]> { projection.Select(p => ids.Count == 0 ? null : (long?)ids.Max()).ToArray() });
            return new Android.Database.RowCursor(columns, ids.Select(e => projection.Select(p => (long?)e).ToArray()).ToList());
        }

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
        {
            long? id;
            var events = Events(url, WriteCalendar, out id);
            lock (events)
                return id == null ? 0 : events.Remove(id.Value) ? 1 : 0;
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }

        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Dismiss();
        void Cancel();
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(DialogButtonType which) { Which = which; }
        public DialogButtonType Which { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        NoAnimation = 0x00010000,
        ClearTask = 0x00008000,
    }

    public class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(string action) { Action = action; }

        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionInsert = "android.intent.action.INSERT";

        public Intent(string action, Android.Net.Uri uri) : this(action) { Data = uri; }

        /// <summary>An explicit intent for an activity class of the app.</summary>
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; set; }

        /// <summary>The activity class the intent names.</summary>
        internal Type ComponentType { get; }

        public ActivityFlags Flags { get; private set; }

        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }

        public override string ToString() => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
            + (Type != null ? "typ=" + Type + " " : "") + (ComponentType != null ? "cmp=" + ComponentType.Name + " " : "") + "}";

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        /// <summary>Null until an extra is put, as on Android.</summary>
        public Bundle Extras { get; private set; }

        Bundle EnsureExtras() => Extras ?? (Extras = new Bundle());

        public Intent PutExtra(string name, int value) { EnsureExtras().PutInt(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { EnsureExtras().PutParcelable(name, value); return this; }

        public Intent PutExtra(string name, string value) { EnsureExtras().PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { EnsureExtras().PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, long value) { EnsureExtras().PutLong(name, value); return this; }
        public Intent PutExtras(Bundle extras) { EnsureExtras().PutAll(extras); return this; }

        public string GetStringExtra(string name) => Extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => Extras == null ? defaultValue : Extras.GetInt(name, defaultValue);
        public Java.Lang.Object GetParcelableExtra(string name) => (Java.Lang.Object)Extras?.GetParcelable(name);
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        void Apply();
        bool Commit();
    }

    /// <summary>
    /// One store per name for the process. Values keep their type; reading one under another type
    /// throws ClassCastException, as on Android. Apply and Commit write the store's file.
    /// </summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> stores = new Dictionary<string, SharedPreferences>();

        readonly string file;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static SharedPreferences Open(string name)
        {
            lock (stores)
            {
                if (!stores.TryGetValue(name, out var store))
                    stores[name] = store = new SharedPreferences(Path.Combine(Android.Host.HostEnvironment.DataDirectory, "shared_prefs", name + ".json"));
                return store;
            }
        }

        SharedPreferences(string file)
        {
            this.file = file;
            if (!File.Exists(file))
                return;
            foreach (var entry in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
            {
                var v = entry.Value;
                values[entry.Name] = v.ValueKind == JsonValueKind.String ? v.GetString()
                    : v.ValueKind == JsonValueKind.Number ? v.GetInt32()
                    : (object)v.GetBoolean();
            }
        }

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }

        T Get<T>(string key, T defValue)
        {
            lock (values)
            {
                if (!values.TryGetValue(key, out var v))
                    return defValue;
                if (v is T t)
                    return t;
                throw new Java.Lang.ClassCastException(v.GetType().Name + " cannot be cast to " + typeof(T).Name);
            }
        }

        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        /// <summary>
        /// The file is written before Apply returns, whereas Android's Apply updates memory at once
        /// and writes to disk in the background.
        /// </summary>
        void Save(Dictionary<string, object> changes)
        {
            lock (values)
            {
                foreach (var change in changes)
                    if (change.Value == null)
                        values.Remove(change.Key);
                    else
                        values[change.Key] = change.Value;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences store;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferences store) { this.store = store; }

            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            /// <summary>
            /// The editor keeps its changes after Apply or Commit, so using it again saves them
            /// again, unlike Android, which clears an editor's changes once it saves them.
            /// </summary>
            public void Apply() => store.Save(changes);

            public bool Commit()
            {
                store.Save(changes);
                // Always returns true, and a failed write throws instead, whereas Android's Commit
                // returns false when the write fails.
                return true;
            }
        }
    }
}
