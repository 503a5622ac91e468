// Stand-in for Android.App (Mono.Android): Application (the process's context) and Activity with
// its lifecycle callbacks, content view, starting and finishing activities, runtime permissions
// answered as the host says, and activity results. Android.Host.Lifecycle drives the callbacks and
// keeps the activity stack.
using System;
using System.Collections.Generic;
using System.Linq;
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

        // The app's runtime on Android (Mono) still serializes with BinaryFormatter (bundles of the
        // app's objects); here the served compatibility package does it once this switch is on.
        static Application() => AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);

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
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void AttachBaseContext(Context @base) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        internal ActivityState State { get; private set; }

        FragmentManager fragmentManager;

        /// <summary>The framework fragments of the activity.</summary>
        public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));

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
            fragmentManager?.DispatchState(Android.Support.V4.App.FragmentState.Started);
            Android.Arch.Lifecycle.ProcessLifecycleOwner.ActivityStarted();
        }
        internal void PerformRestart() => OnRestart();
        internal virtual void PerformResume()
        {
            OnResume();
            State = ActivityState.Resumed;
            fragmentManager?.DispatchState(Android.Support.V4.App.FragmentState.Resumed);
        }
        internal virtual void PerformPause()
        {
            fragmentManager?.DispatchState(Android.Support.V4.App.FragmentState.Started);
            OnPause();
            State = ActivityState.Paused;
        }
        internal virtual void PerformStop()
        {
            fragmentManager?.DispatchState(Android.Support.V4.App.FragmentState.ActivityCreated);
            OnStop();
            State = ActivityState.Stopped;
            Android.Arch.Lifecycle.ProcessLifecycleOwner.ActivityStopped();
        }
        internal virtual void PerformDestroy()
        {
            fragmentManager?.Destroy();
            IsDestroyed = true;
            OnDestroy();
            State = ActivityState.Destroyed;
        }
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        public virtual void SetContentView(int layoutResID)
        {
            EnsureContent().RemoveAllViews();
            var inflater = LayoutInflater;
            var fragments = (this as Android.Support.V4.App.FragmentActivity)?.SupportFragmentManager;
            inflater.Fragments = fragments;
            inflater.Inflate(layoutResID, Content, true);
            fragments?.AddInflated();
        }

        public virtual void SetContentView(Android.Views.View view)
        {
            EnsureContent().RemoveAllViews();
            Content.AddView(view);
        }

        Android.Widget.FrameLayout EnsureContent() => Content ?? (Content = new Android.Widget.FrameLayout(this) { Id = ContentId, windowToken = new Binder() });

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public Android.Views.IWindowManager WindowManager { get; } = new Android.Views.WindowManagerImpl();

        /// <summary>The transition of the last start or finish (nothing is animated).</summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        /// <summary>The view of the content that has the focus.</summary>
        public Android.Views.View CurrentFocus => Content?.Descendants().FirstOrDefault(v => v.IsFocused);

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


        /// <summary>True once the user has refused the permission.</summary>
        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            lock (Android.Host.HostEnvironment.GrantedPermissions)
                return Android.Host.HostEnvironment.DeniedPermissions.Contains(permission);
        }

        /// <summary>The system's dialog pauses the activity; the user answers it as the host says and the result comes on the main thread, before the activity resumes.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            new Handler(Looper.MainLooper).Post(() => Android.Host.Lifecycle.AskUser(this, () =>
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
                if (PermissionTargets.Remove(requestCode, out var fragment))
                    fragment.OnRequestPermissionsResult(requestCode, permissions, results);
            }));
        }

        /// <summary>Fragments waiting for the answer to a permission request they made, by request code.</summary>
        internal Dictionary<int, Android.Support.V4.App.Fragment> PermissionTargets { get; } = new Dictionary<int, Android.Support.V4.App.Fragment>();

        /// <summary>Fragments waiting for the result of an activity they started, by request code.</summary>
        internal Dictionary<int, Android.Support.V4.App.Fragment> ResultTargets { get; } = new Dictionary<int, Android.Support.V4.App.Fragment>();

        /// <summary>A result for a request this activity (or one of its fragments) started, delivered on the main thread.</summary>
        internal void DeliverResult(int requestCode, Result resultCode, Intent data)
            => new Handler(Looper.MainLooper).Post(() =>
            {
                if (ResultTargets.Remove(requestCode, out var fragment))
                    fragment.OnActivityResult(requestCode, (int)resultCode, data);
                else
                    OnActivityResult(requestCode, resultCode, data);
            });
    }

    /// <summary>
    /// A dialog: while shown the host lists it (Android.Host.Lifecycle.Dialogs) so that a runner or
    /// a test reads it and presses its buttons; its content view, if any, is searched like the screen's.
    /// </summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        readonly Dictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> buttons
            = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

        public Dialog(Context context)
        {
            Context = context;
            Window = new Android.Views.Window();
        }

        public Context Context { get; }
        public Android.Views.Window Window { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        internal string Title { get; set; }
        internal string Message { get; set; }
        internal Android.Views.View ContentView { get; private set; }

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetContentView(Android.Views.View view) => ContentView = view;

        public void SetContentView(int layoutResID) => ContentView = Android.Views.LayoutInflater.From(Context).Inflate(layoutResID, null);

        public Android.Views.View FindViewById(int id) => ContentView?.FindViewById(id);

        public void SetTitle(string title) => Title = title;

        public T FindViewById<T>(int id) where T : Android.Views.View => (T)ContentView?.FindViewById(id);

        /// <summary>Hidden, the dialog stays but is not shown.</summary>
        public void Hide()
        {
            lock (Android.Host.Lifecycle.Dialogs)
                Android.Host.Lifecycle.Dialogs.Remove(this);
        }

        internal void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) => buttons[which] = (text, handler);

        public void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            lock (Android.Host.Lifecycle.Dialogs)
                Android.Host.Lifecycle.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (Android.Host.Lifecycle.Dialogs)
                Android.Host.Lifecycle.Dialogs.Remove(this);
        }

        /// <summary>Back or a tap outside: only a cancelable dialog closes.</summary>
        public void Cancel()
        {
            if (Cancelable)
                Dismiss();
        }

        /// <summary>The user presses a button: the dialog closes and the button's handler runs.</summary>
        public void Press(DialogButtonType which)
        {
            if (!buttons.TryGetValue(which, out var button))
                throw new InvalidOperationException("The dialog has no " + which + " button");
            Dismiss();
            button.handler?.Invoke(this, new DialogClickEventArgs(which));
        }

        public override string ToString() => "dialog \"" + Title + "\": " + Message
            + string.Concat(buttons.Select(b => " [" + b.Key + ": " + b.Value.text + "]"));
    }

    public class AlertDialog : Dialog
    {
        AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetView(Android.Views.View view) { dialog.SetContentView(view); return this; }
            public Builder SetCancelable(bool cancelable) { dialog.SetCancelable(cancelable); return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton(DialogButtonType.Positive, text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton(DialogButtonType.Negative, text, handler);
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton(DialogButtonType.Neutral, text, handler);
                return this;
            }

            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>The framework's fragments, run by the same engine as the support library's.</summary>
    public class FragmentManager : Android.Support.V4.App.FragmentManager
    {
        internal FragmentManager(Activity activity) : base(() => activity, null) { }
    }

    public class Fragment : Android.Support.V4.App.Fragment
    {
    }

    public class DialogFragment : Android.Support.V4.App.DialogFragment
    {
    }

    public enum FragmentTransit
    {
        None = 0,
        FragmentOpen = 4097,
        FragmentClose = 8194,
        FragmentFade = 4099,
    }

    /// <summary>A date picker dialog; the user picks a date with PickDate, which raises DateSet.</summary>
    public class DatePickerDialog : Dialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            this.callBack = callBack;
            DatePicker = new Android.Widget.DatePicker(context) { Year = year, Month = monthOfYear, DayOfMonth = dayOfMonth };
        }

        public Android.Widget.DatePicker DatePicker { get; }

        public void PickDate(int year, int monthOfYear, int dayOfMonth)
        {
            Dismiss();
            callBack?.Invoke(this, new DateSetEventArgs(new DateTime(year, monthOfYear + 1, dayOfMonth)));
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) { Date = date; }
            public DateTime Date { get; }
        }
    }
}
