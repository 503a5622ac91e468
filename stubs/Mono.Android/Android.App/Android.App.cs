// Stand-in for Android.App (Mono.Android): Application (the process's context) and Activity with
// its lifecycle callbacks, content view, starting and finishing activities, runtime permissions
// answered as the host says, and activity results. Android.Host.Lifecycle drives the callbacks and
// keeps the activity stack.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    /// <summary>A manifest declaration; receivers here take broadcasts once registered with a context.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool LargeHeap { get; set; }
    }

    public class Application : ContextWrapper
    {
        static Application current;
        static readonly object gate = new object();

        public Application()
        {
            lock (gate)
                current = this;
        }

        public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            lock (gate)
                current = this;
        }

        /// <summary>The application of the process: the last one the host created, else a plain one.</summary>
        public static Context Context
        {
            get
            {
                lock (gate)
                    return current ?? new Application();
            }
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    internal enum ActivityState
    {
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    /// <summary>
    /// An activity: its lifecycle as the host runs it (Android.Host.Lifecycle keeps the activity
    /// stack), its content view inflated from the app's layouts, starting another activity and
    /// finishing itself, and back.
    /// </summary>
    public class Activity : ContextThemeWrapper
    {
        public Activity() { }
        public Activity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public Application Application => (Application)Application.Context;

        /// <summary>The root of the content: a frame holding the view SetContentView gave.</summary>
        internal Android.Widget.FrameLayout Content { get; private set; }

        public Android.Views.LayoutInflater LayoutInflater => Android.Views.LayoutInflater.From(this);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void AttachBaseContext(Context @base) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        internal ActivityState State { get; private set; }

        internal virtual void PerformCreate(Bundle state)
        {
            AttachBaseContext(Application.Context);
            OnCreate(state);
            State = ActivityState.Created;
        }
        internal virtual void PerformStart()
        {
            OnStart();
            State = ActivityState.Started;
            Android.Arch.Lifecycle.ProcessLifecycleOwner.ActivityStarted();
        }
        internal void PerformRestart() => OnRestart();
        internal virtual void PerformResume()
        {
            OnResume();
            State = ActivityState.Resumed;
        }
        internal virtual void PerformPause()
        {
            OnPause();
            State = ActivityState.Paused;
        }
        internal virtual void PerformStop()
        {
            OnStop();
            State = ActivityState.Stopped;
            Android.Arch.Lifecycle.ProcessLifecycleOwner.ActivityStopped();
        }
        internal virtual void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
            State = ActivityState.Destroyed;
        }
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        public virtual void SetContentView(int layoutResID)
        {
            EnsureContent().RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public virtual void SetContentView(Android.Views.View view)
        {
            EnsureContent().RemoveAllViews();
            Content.AddView(view);
        }

        Android.Widget.FrameLayout EnsureContent() => Content ?? (Content = new Android.Widget.FrameLayout(this) { Id = ContentId });

        /// <summary>android.R.id.content.</summary>
        internal const int ContentId = 0x01020002;

        public T FindViewById<T>(int id) where T : Android.Views.View => (T)FindViewById(id);

        public Android.Views.View FindViewById(int id) => Content?.FindViewById(id);

        public override void StartActivity(Intent intent) => Android.Host.Lifecycle.Launch(intent, this, null);

        public void StartActivityForResult(Intent intent, int requestCode) => Android.Host.Lifecycle.Launch(intent, this, requestCode);

        internal int? RequestCode { get; set; }
        internal Activity Caller { get; set; }
        internal Result ResultCode { get; private set; }
        internal Intent ResultData { get; private set; }

        public void SetResult(Result resultCode, Intent data = null)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        /// <summary>The host closes it on the main thread: paused, the one below resumed, then stopped and destroyed.</summary>
        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Android.Host.Lifecycle.Finished(this);
        }

        /// <summary>Back closes the activity.</summary>
        public virtual void OnBackPressed() => Finish();

        public void RunOnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }

        public Permission CheckSelfPermission(string permission)
        {
            lock (Android.Host.HostEnvironment.GrantedPermissions)
                return Android.Host.HostEnvironment.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>True once the user has refused the permission.</summary>
        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            lock (Android.Host.HostEnvironment.GrantedPermissions)
                return Android.Host.HostEnvironment.DeniedPermissions.Contains(permission);
        }

        /// <summary>The user answers the dialog as the host says; the result comes on the main thread.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                var results = new Permission[permissions.Length];
                lock (Android.Host.HostEnvironment.GrantedPermissions)
                {
                    for (int i = 0; i < permissions.Length; i++)
                    {
                        if (Android.Host.HostEnvironment.UserAccepts)
                            Android.Host.HostEnvironment.GrantedPermissions.Add(permissions[i]);
                        else
                            Android.Host.HostEnvironment.DeniedPermissions.Add(permissions[i]);
                        results[i] = CheckSelfPermission(permissions[i]);
                    }
                }
                OnRequestPermissionsResult(requestCode, permissions, results);
            });
        }

        /// <summary>A result for a request this activity started, delivered on the main thread.</summary>
        internal void DeliverResult(int requestCode, Result resultCode, Intent data)
            => new Handler(Looper.MainLooper).Post(() => OnActivityResult(requestCode, resultCode, data));
    }
}
