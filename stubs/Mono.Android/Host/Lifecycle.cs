// Part of the Android stand-in, not of Android: the host's side of the activity lifecycle. It keeps
// the activity stack, starts the activity an intent names and finishes activities on the main
// looper, calling the callbacks in Android's order (the one leaving is paused before the next is
// created, and stopped once the next is resumed; a permission dialog pauses the activity until it
// is answered); and it performs the user's actions on the topmost screen (tap a view, type into it,
// swipe a pager, press back) on the main looper, as the input system delivers them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Host
{
    public static class Lifecycle
    {
        static readonly List<Activity> stack = new List<Activity>();

        /// <summary>The intents the app handed to other apps (to view a page, dial, write a mail…), newest last.</summary>
        public static IList<Intent> OtherApps { get; } = new List<Intent>();

        /// <summary>The alert dialogs shown, newest last.</summary>
        public static IList<Dialog> Dialogs { get; } = new List<Dialog>();

        /// <summary>The user presses a button of the newest dialog.</summary>
        public static void Press(DialogButtonType which) => Run(() => Dialogs.Last().Press(which));

        /// <summary>The activity on top (the one the user sees); null when none is open.</summary>
        public static Activity Current { get { lock (stack) return stack.LastOrDefault(); } }

        /// <summary>The open activities, the bottom one first.</summary>
        public static IList<Activity> Activities { get { lock (stack) return stack.ToList(); } }

        /// <summary>Creates, starts and resumes an activity the host made itself (it joins the stack).</summary>
        public static void Create(Activity activity, Bundle state = null)
        {
            lock (stack)
                stack.Add(activity);
            activity.PerformCreate(state);
            if (!activity.IsFinishing)
                MoveTo(activity, ActivityState.Resumed);
        }

        public static void Destroy(Activity activity)
        {
            lock (stack)
                stack.Remove(activity);
            MoveTo(activity, ActivityState.Destroyed);
            // The activity's windows go with it: its dialogs are no longer shown.
            lock (Dialogs)
                foreach (var dialog in Dialogs.Where(d => d.Context == activity).ToList())
                    Dialogs.Remove(dialog);
        }

        /// <summary>The process starts: the application (the app's own, already made) is created on the main looper.</summary>
        public static void StartApplication(Application application) => Run(application.OnCreate);

        /// <summary>The host launches an activity (the launcher) and waits until the main looper has run it.</summary>
        public static T Start<T>(Intent intent = null) where T : Activity
        {
            var launch = new Intent(Application.Context, typeof(T)) { Action = intent?.Action };
            if (intent?.Extras != null)
                launch.PutExtras(intent.Extras);
            Launch(launch, null, null);
            Idle();
            return Activities.OfType<T>().LastOrDefault();
        }

        /// <summary>Starts the activity an intent names, on the main looper, as ActivityManager does.</summary>
        internal static void Launch(Intent intent, Activity caller, int? requestCode)
        {
            var type = intent.ComponentType;
            Post(() =>
            {
                // An intent naming no activity of the app goes to another app (browser, dialer, mail, settings).
                if (type == null)
                {
                    lock (OtherApps)
                        OtherApps.Add(intent);
                    if (SimulatedCalendar.Handles(intent, out var result) && requestCode is int code && caller != null)
                        caller.DeliverResult(code, result, null);
                    return;
                }
                var open = Activities;
                var existing = open.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
                    foreach (var a in open)
                        a.Finish();
                else if ((intent.Flags & ActivityFlags.ClearTop) != 0 && existing != null)
                {
                    foreach (var above in open.SkipWhile(a => a != existing).Skip(1))
                        above.Finish();
                    if ((intent.Flags & ActivityFlags.SingleTop) != 0)
                    {
                        existing.Intent = intent;
                        existing.PerformNewIntent(intent);
                        return;
                    }
                    existing.Finish();
                }
                var previous = Current;
                if (previous != null)
                    MoveTo(previous, ActivityState.Paused);
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                activity.Caller = caller;
                activity.RequestCode = requestCode;
                Create(activity);
                if (previous != null && !previous.IsDestroyed)
                    MoveTo(previous, ActivityState.Stopped);
            });
        }

        /// <summary>A finishing activity leaves the stack; the one below comes back, then it is destroyed and its result delivered.</summary>
        internal static void Finished(Activity activity)
        {
            Post(() =>
            {
                if (!Activities.Contains(activity))
                    return;
                bool wasTop = Current == activity;
                if (wasTop)
                    MoveTo(activity, ActivityState.Paused);
                lock (stack)
                    stack.Remove(activity);
                var below = Current;
                if (wasTop && below != null)
                    MoveTo(below, ActivityState.Resumed);
                MoveTo(activity, ActivityState.Destroyed);
                if (activity.RequestCode is int requestCode && activity.Caller != null)
                    activity.Caller.DeliverResult(requestCode, activity.ResultCode, activity.ResultData);
            });
        }

        /// <summary>
        /// A system dialog (a permission request) covers the activity: it is paused, and when the user
        /// has answered, the answer is delivered and the activity resumed, as Android delivers a result.
        /// </summary>
        internal static void AskUser(Activity activity, Action answer)
        {
            bool covered = activity.State == ActivityState.Resumed;
            if (covered)
                MoveTo(activity, ActivityState.Paused);
            Post(() =>
            {
                answer();
                if (covered && Current == activity && !activity.IsFinishing)
                    MoveTo(activity, ActivityState.Resumed);
            });
        }

        /// <summary>Calls the callbacks that take the activity from its state to the wanted one, in order.</summary>
        static void MoveTo(Activity activity, ActivityState target)
        {
            var state = activity.State;
            if (target == ActivityState.Resumed)
            {
                if (state == ActivityState.Stopped)
                    activity.PerformRestart();
                if (state == ActivityState.Created || state == ActivityState.Stopped)
                    activity.PerformStart();
                if (state != ActivityState.Resumed)
                    activity.PerformResume();
                return;
            }
            if (state == ActivityState.Resumed)
                activity.PerformPause();
            if (target == ActivityState.Paused)
                return;
            if (activity.State == ActivityState.Paused || activity.State == ActivityState.Started)
                activity.PerformStop();
            if (target == ActivityState.Destroyed && activity.State != ActivityState.Destroyed)
                activity.PerformDestroy();
        }

        static void Post(Action work) => new Handler(Looper.MainLooper).Post(work);

        /// <summary>Runs the work on the main looper and waits for it and for the work it posts that is due at once.</summary>
        public static void Run(Action work)
        {
            // Already on the main thread (a handler of the app calling the host): run it in place.
            if (Looper.MyLooper() == Looper.MainLooper)
            {
                work();
                return;
            }
            var done = new TaskCompletionSource<Exception>();
            Post(() =>
            {
                try { work(); done.SetResult(null); }
                catch (Exception e) { done.SetResult(e); }
            });
            if (done.Task.Result is Exception error)
                throw new InvalidOperationException(error.Message, error);
            Idle();
        }

        /// <summary>Waits until the main looper has run what is due now (twice, for work that work posted).</summary>
        public static void Idle()
        {
            if (Looper.MyLooper() == Looper.MainLooper)
                return;
            for (int i = 0; i < 2; i++)
            {
                var marker = new TaskCompletionSource<bool>();
                Post(() => marker.SetResult(true));
                marker.Task.Wait();
            }
        }

        /// <summary>
        /// The shown view with the id of that name, or with that text when the name is in quotes ("Store
        /// locator"). The topmost screen is searched first: the newest dialog, then the fragments the
        /// activity shows, the newest (or innermost) first, then the rest of the activity; within one,
        /// the last view.
        /// </summary>
        public static View Find(string idName)
        {
            bool byText = idName.Length > 1 && idName.StartsWith('"') && idName.EndsWith('"');
            string text = byText ? idName[1..^1] : null;
            int id = byText ? 0 : Android.Content.Res.Resources.Identifier("Id", idName);
            Func<View, bool> wanted = v => (byText ? v is Android.Widget.TextView t && t.Text == text : v.Id == id && id != 0) && OnScreen(v);
            List<Dialog> dialogs;
            lock (Dialogs)
                dialogs = Dialogs.Where(d => d.ContentView != null).ToList();
            var fragments = (Current as Android.Support.V4.App.FragmentActivity)?.SupportFragmentManager.All().ToList() ?? new List<Android.Support.V4.App.Fragment>();
            var roots = new Dictionary<View, int>();
            for (int i = 0; i < fragments.Count; i++)
                if (fragments[i].View != null)
                    roots[fragments[i].View] = i;
            Func<View, int> layer = v =>
            {
                for (var x = v; x != null; x = x.Parent as View)
                    if (roots.TryGetValue(x, out var rank))
                        return rank;
                return -1;
            };
            var shown = (Current?.Content?.Descendants() ?? Enumerable.Empty<View>()).Where(wanted).Select(v => (view: v, layer: layer(v)))
                .Concat(dialogs.SelectMany((d, i) => d.ContentView.Descendants().Where(wanted).Select(v => (view: v, layer: fragments.Count + i))));
            var found = shown.ToList();
            return found.LastOrDefault(v => found.All(f => f.layer <= v.layer)).view
                ?? throw new InvalidOperationException("No view " + idName + " is shown on " + Current);
        }

        /// <summary>Shown, not in a part collapsed to no height, and on the current page of each pager it lies in (a pager's other pages are off the screen).</summary>
        static bool OnScreen(View view)
        {
            if (!view.IsShown)
                return false;
            for (var v = view; v != null; v = v.Parent as View)
                if (v.LayoutParameters?.Height == 0 || v.Parent is Android.Support.V4.View.ViewPager pager && pager.CurrentPage is View page && page != v)
                    return false;
            return true;
        }

        /// <summary>
        /// The user taps the view: a press and a release, as Android's touch dispatch delivers them. The
        /// press goes to the view, and while no view takes it (a touch listener, a clickable view) to its
        /// parents (a row's text, its row); the one that took it gets the release, on which a clickable
        /// view performs its click (a disabled one swallows it).
        /// </summary>
        public static void Tap(string idName) => Run(() =>
        {
            long now = System.Environment.TickCount64;
            var view = Find(idName);
            bool taken;
            while (!(taken = view.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, 0, 0, 0))) && view.Parent is View parent)
                view = parent;
            if (taken)
                view.DispatchTouchEvent(MotionEvent.Obtain(now, now + 100, MotionEventActions.Up, 0, 0, 0));
        });

        /// <summary>The user touches the view: a press and a release at its origin.</summary>
        public static void Touch(string idName) => Run(() =>
        {
            var view = Find(idName);
            long now = System.Environment.TickCount64;
            view.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, 0, 0, 0));
            view.DispatchTouchEvent(MotionEvent.Obtain(now, now + 100, MotionEventActions.Up, 0, 0, 0));
        });

        /// <summary>The user swipes the pager by pages (negative: back to the ones before).</summary>
        public static void Swipe(string idName, int pages) => Run(() => ((Android.Support.V4.View.ViewPager)Find(idName)).Swipe(pages));

        /// <summary>The user types the text into the view (replacing what it held).</summary>
        public static void Type(string idName, string text) => Run(() => ((Android.Widget.TextView)Find(idName)).Text = text);

        /// <summary>The user picks an item of the options menu the screen's fragments made.</summary>
        public static void SelectMenuItem(int id) => Run(() =>
        {
            var fragments = (Current as Android.Support.V4.App.FragmentActivity)?.SupportFragmentManager.All() ?? Enumerable.Empty<Android.Support.V4.App.Fragment>();
            var owner = fragments.LastOrDefault(f => f.OptionsMenu?.FindItem(id)?.IsVisible == true)
                ?? throw new InvalidOperationException("No menu item " + id + " is shown on " + Current);
            owner.OnOptionsItemSelected(owner.OptionsMenu.FindItem(id));
        });

        /// <summary>The user presses back.</summary>
        public static void Back() => Run(() => Current?.OnBackPressed());

        /// <summary>The current activity, its fragments and its shown views with their text, one a line.</summary>
        public static string Describe()
        {
            // Read on the main looper, where the screen changes.
            if (Looper.MyLooper() != Looper.MainLooper)
            {
                string shown = null;
                Run(() => shown = Describe());
                return shown;
            }
            var activity = Current;
            if (activity == null)
                return "(no activity)";
            var lines = new List<string> { activity.GetType().Name };
            if (activity is Android.Support.V4.App.FragmentActivity fragments)
                lines.AddRange(fragments.SupportFragmentManager.Describe().Select(f => "  fragment " + f));
            foreach (var view in activity.Content?.Descendants() ?? Enumerable.Empty<View>())
                if (OnScreen(view) && view.Id > 0 && view.Id != Activity.ContentId)
                    lines.Add("  " + (Android.Content.Res.Resources.EntryName("Id", view.Id) ?? view.Id.ToString()) + ": " + view.GetType().Name
                        + (view is Android.Widget.TextView text && text.Text.Length > 0 ? " \"" + text.Text + "\"" : "")
                        + (view is Android.Widget.CompoundButton button && button.Checked ? " checked" : "")
                        + (view is Android.Widget.SeekBar slider ? " " + slider.Progress + "/" + slider.Max : "")
                        + (view.Enabled ? "" : " disabled"));
            lock (Dialogs)
                lines.AddRange(Dialogs.Select(d => "  " + d));
            return string.Join(System.Environment.NewLine, lines);
        }
    }
}
