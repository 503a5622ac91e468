// Stand-in for Android.App (Mono.Android): Application (the process's context) and Activity with
// its lifecycle callbacks, runtime permissions answered as the host says, and activity results.
// Android.Host.Lifecycle drives the callbacks.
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

    public class Activity : ContextThemeWrapper
    {
        public Activity() { }
        public Activity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public Application Application => (Application)Application.Context;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();

        public virtual void Finish() => IsFinishing = true;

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
