/*
 * Shows in-app toast banners by attaching an inflated view to the activity's root view group. The
 * banner slides in from above, holds, slides back out and is detached. The view, its text and the
 * root are created or looked up once and reused, so there is a single banner and a new message
 * detaches the current one first. ShowToast attaches the view and waits for a layout pass to learn
 * its height. The layout handler slides it from -height to 0 over 500 ms,
 * HideViewAnimationListener waits 3500 ms and slides it back, and RemoveViewAnimationListener
 * detaches it.
 */
using Android.Animation;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;

namespace Telriria.Droid.Base
{
    public class ToastHandler : IToastHandlerHolder
    {
        private readonly int ToastViewResourceId;

        private readonly Activity Activity;
        private View _ToastView;
        private TextView _ToastText;
        private ViewGroup _MainContent;

        public ToastHandler(Activity activity)
        {
            Activity = activity;
            ToastViewResourceId = Resource.Layout.toast_view;
        }

        public View ToastView
        {
            get
            {
                if (_ToastView == null)
                {
                    LayoutInflater inflater = (LayoutInflater)Activity.GetSystemService(Android.Content.Context.LayoutInflaterService);
                    // Inflated without a parent so it can be attached later; the params passed to
                    // AddView in ShowToast supply its size.
                    _ToastView = inflater.Inflate(ToastViewResourceId, null, false);
                }

                return _ToastView;
            }
        }

        public TextView ToastText
        {
            get
            {
                if (_ToastText == null)
                {
                    _ToastText = ToastView.FindViewById<TextView>(Resource.Id.toast_message);

                    // Touches on the text are marked handled so they do not fall through to views
                    // under the banner.
                    _ToastText.Touch += (sender, e) =>
                    {
                        e.Handled = true;
                    };
                }

                return _ToastText;
            }
        }

        private ViewGroup MainContent
        {
            get
            {
                if (_MainContent == null)
                {
                    // The root view of the content view is the top of the window hierarchy, so the
                    // banner overlays the whole window rather than only the content area.
                    _MainContent = (ViewGroup)Activity.FindViewById(global::Android.Resource.Id.Content).RootView;
                }

                return _MainContent;
            }
        }

        private void RemoveToastView()
        {
            MainContent.RemoveView(ToastView);
        }

        public void ShowToast(string message)
        {
            // Adding a view that already has a parent throws, so a banner that is still attached
            // is detached before it is added again.
            if (ToastView.Parent != null)
            {
                RemoveToastView();
            }

            Console.WriteLine("Showing toast: " + message);
            ToastText.Gravity = GravityFlags.Center;
            // The message is parsed as HTML, so markup in it is rendered as styled text.
            ToastText.SetText(Android.Text.Html.FromHtml(message), TextView.BufferType.Spannable);
            MainContent.AddView(ToastView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            // The height is known only after layout, so the slide-in starts from the next global
            // layout pass.
            ToastView.ViewTreeObserver.GlobalLayout += ToastView_ViewTreeObserver_GlobalLayout;
        }

        void ToastView_ViewTreeObserver_GlobalLayout(object sender, EventArgs e)
        {
            // Unsubscribes immediately so later layout passes, such as ones from text changes, do
            // not restart the animation.
            ToastView.ViewTreeObserver.GlobalLayout -= ToastView_ViewTreeObserver_GlobalLayout;
            int height = ToastView.MeasuredHeight;

            // Place the toast out of the screen
            if (ToastView.TranslationY.Equals(0f))
            {
                // A banner at translation 0 is snapped above the screen with no duration. A banner
                // left at -height from an earlier removal is already there. With a height of 120,
                // the banner jumps to -120 and then animates to 0.
                ToastView.Animate().TranslationY(-height).SetDuration(0).Start();
            }

            // Diplay info and hide
            ToastView.Animate().TranslationY(0f).SetDuration(500).SetListener(new HideViewAnimationListener(this, ToastView, -height, 3500)).Start();
        }

        private class HideViewAnimationListener : Java.Lang.Object, ValueAnimator.IAnimatorListener
        {
            private readonly ToastHandler ToastHandler;
            private readonly View view;
            private readonly int delay;
            private readonly int translationY;

            public HideViewAnimationListener(ToastHandler toastHandler, View view, int translationY, int delay)
            {
                ToastHandler = toastHandler;
                this.view = view;
                this.delay = delay;
                this.translationY = translationY;
            }

            public void OnAnimationCancel(Animator animation)
            {
            }

            public async void OnAnimationEnd(Animator animation)
            {
                // The await releases the UI thread during the hold and continues on the captured
                // context before starting the slide-out.
                await Task.Delay(delay);
                view.Animate().TranslationY(translationY).SetDuration(500).SetListener(new RemoveViewAnimationListener(ToastHandler)).Start();

            }

            public void OnAnimationRepeat(Animator animation)
            {
            }

            public void OnAnimationStart(Animator animation)
            {
            }
        }

        private class RemoveViewAnimationListener : Java.Lang.Object, ValueAnimator.IAnimatorListener
        {
            private readonly ToastHandler ToastHandler;

            public RemoveViewAnimationListener(ToastHandler toastHandler)
            {
                ToastHandler = toastHandler;
            }

            public void OnAnimationCancel(Animator animation)
            {
            }

            public void OnAnimationEnd(Animator animation)
            {
                // Detaches the banner; it keeps its -height translation, which the next show
                // relies on.
                ToastHandler.RemoveToastView();
            }

            public void OnAnimationRepeat(Animator animation)
            {
            }

            public void OnAnimationStart(Animator animation)
            {
            }
        }
    }
}
