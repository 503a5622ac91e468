// Stand-in for Android.Support.V7.App (the support library's app compat): AppCompatActivity with
// its support action bar, and AlertDialog, which the host lists while it is shown
// (Android.Host.Lifecycle.Dialogs) so that a runner or a test presses its buttons.
using System;
using Android.Content;
using Android.Views;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
    }

    /// <summary>The action bar a toolbar stands for.</summary>
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(Android.Support.V7.Widget.Toolbar toolbar) { Toolbar = toolbar; }

        internal Android.Support.V7.Widget.Toolbar Toolbar { get; }

        public string Title
        {
            get => Toolbar.Title;
            set => Toolbar.Title = value;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void Show() => Toolbar.Visibility = ViewStates.Visible;
        public void Hide() => Toolbar.Visibility = ViewStates.Gone;
    }

    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        EventHandler<DialogClickEventArgs> positive, negative;

        AlertDialog() { }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public string PositiveText { get; private set; }
        public string NegativeText { get; private set; }
        public View View { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing { get; private set; }

        public event EventHandler DismissEvent;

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
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel() => Dismiss();

        /// <summary>The user presses a button: its handler runs and the dialog closes.</summary>
        public void Press(DialogButtonType which)
        {
            var handler = which == DialogButtonType.Positive ? positive : negative;
            Dismiss();
            handler?.Invoke(this, new DialogClickEventArgs(which));
        }

        public override string ToString() => "dialog \"" + Title + "\": " + Message + " [" + NegativeText + "|" + PositiveText + "]";

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }
            public Builder(Context context, int themeResId) { }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetView(View view) { dialog.View = view; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.PositiveText = text;
                dialog.positive = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.NegativeText = text;
                dialog.negative = handler;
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
}
