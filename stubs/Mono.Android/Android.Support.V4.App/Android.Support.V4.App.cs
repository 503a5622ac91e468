// Stand-in for Android.Support.V4.App (the support library's fragments): Fragment with its
// lifecycle, FragmentActivity with its SupportFragmentManager, and FragmentManager running
// transactions (add, replace, remove, back stack) on the main looper as Android does after Commit,
// or at once with ExecutePendingTransactions / PopBackStackImmediate; those still pending run as the
// activity is destroyed, none after. A fragment added to a container id gets its view (OnCreateView)
// put into the container view of that id; its lifecycle follows its host's (activity or parent
// fragment). No animations are run.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal FragmentState State { get; set; }
        FragmentManager childFragmentManager;

        public FragmentActivity Activity => FragmentManager?.HostActivity as FragmentActivity;
        public Context Context => FragmentManager?.HostActivity;
        public Android.Content.Res.Resources Resources => (Context ?? Android.App.Application.Context).Resources;
        public View View { get; private set; }
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        public Fragment ParentFragment => FragmentManager?.Parent;
        public bool IsAdded => FragmentManager != null && State >= FragmentState.Created;
        public bool IsVisible => IsAdded && View != null && View.IsShown;
        public bool IsRemoving { get; internal set; }
        public bool IsHidden { get; internal set; }

        /// <summary>The fragments this fragment holds in its own views.</summary>
        public FragmentManager ChildFragmentManager => childFragmentManager ?? (childFragmentManager = new FragmentManager(() => FragmentManager?.HostActivity, this));

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual Android.Views.Animations.Animation OnCreateAnimation(int transit, bool enter, int nextAnim) => null;
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>A fragment with an options menu adds its items to the screen's menu when it is created.</summary>
        public bool HasOptionsMenu { get; set; }
        internal IMenu OptionsMenu { get; private set; }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }

        public void StartActivity(Intent intent) => FragmentManager.HostActivity.StartActivity(intent);

        /// <summary>The result comes back to this fragment's OnActivityResult.</summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            FragmentManager.HostActivity.ResultTargets[requestCode] = this;
            FragmentManager.HostActivity.StartActivityForResult(intent, requestCode);
        }

        /// <summary>The answer comes back to this fragment's OnRequestPermissionsResult too.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            FragmentManager.HostActivity.PermissionTargets[requestCode] = this;
            FragmentManager.HostActivity.RequestPermissions(permissions, requestCode);
        }

        public bool ShouldShowRequestPermissionRationale(string permission) => FragmentManager.HostActivity.ShouldShowRequestPermissionRationale(permission);

        /// <summary>Creates the fragment's view and puts it in the container, then takes it up to the host's state.</summary>
        internal virtual void Attached() { }

        internal void Attach(ViewGroup container)
        {
            // One kept by the back stack is still created: it only makes its view again.
            if (State < FragmentState.Created)
            {
                OnAttach(Context);
                Attached();
                OnCreate(null);
                State = FragmentState.Created;
            }
            var inflater = LayoutInflater.From(Context);
            inflater.Fragments = ChildFragmentManager;
            // A dialog's view has no parent to inflate into, as on Android.
            View = OnCreateView(inflater, this is DialogFragment ? null : container, null);
            if (View != null)
            {
                container?.AddView(View);
                ChildFragmentManager.AddInflated();
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
            State = FragmentState.ActivityCreated;
            if (HasOptionsMenu)
            {
                OptionsMenu = new ResourceMenu(Context);
                OnCreateOptionsMenu(OptionsMenu, new MenuInflater(Context));
            }
        }

        internal void MoveTo(FragmentState target)
        {
            if (State < FragmentState.ActivityCreated)
                return;
            if (target >= FragmentState.Started && State < FragmentState.Started)
            {
                OnStart();
                State = FragmentState.Started;
            }
            if (target == FragmentState.Resumed && State < FragmentState.Resumed)
            {
                OnResume();
                State = FragmentState.Resumed;
            }
            if (target < FragmentState.Resumed && State == FragmentState.Resumed)
            {
                OnPause();
                State = FragmentState.Started;
            }
            if (target < FragmentState.Started && State == FragmentState.Started)
            {
                OnStop();
                State = FragmentState.ActivityCreated;
            }
            childFragmentManager?.DispatchState(target);
        }

        /// <summary>Stopped, its view taken out of its container, destroyed and detached; one the back stack keeps loses only its view.</summary>
        internal void Detach(bool kept = false)
        {
            MoveTo(FragmentState.ActivityCreated);
            childFragmentManager?.DestroyAll();
            if (View != null)
            {
                OnDestroyView();
                (View.Parent as ViewGroup)?.RemoveView(View);
                View = null;
            }
            if (kept)
            {
                State = FragmentState.Created;
                return;
            }
            OnDestroy();
            OnDetach();
            State = FragmentState.Initializing;
            FragmentManager = null;
        }

        public override string ToString() => GetType().Name + (Tag == null ? "" : " (" + Tag + ")");
    }

    internal enum FragmentState
    {
        Initializing,
        Created,
        ActivityCreated,
        Started,
        Resumed,
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool Cancelable { get; set; } = true;

        /// <summary>The dialog the fragment's view is shown in, made when the fragment is attached.</summary>
        public Android.App.Dialog Dialog { get; private set; }

        public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new Android.App.Dialog(Context);

        internal override void Attached() => Dialog = OnCreateDialog(null);

        /// <summary>Shown as a fragment of the manager, its view over the activity's content.</summary>
        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public virtual void Dismiss() => FragmentManager?.BeginTransaction().Remove(this).Commit();

        public void DismissAllowingStateLoss() => FragmentManager?.BeginTransaction().Remove(this).CommitAllowingStateLoss();
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => fragments ?? (fragments = new FragmentManager(() => this, null));

        internal override void PerformStart()
        {
            base.PerformStart();
            SupportFragmentManager.DispatchState(FragmentState.Started);
        }

        internal override void PerformResume()
        {
            base.PerformResume();
            SupportFragmentManager.DispatchState(FragmentState.Resumed);
        }

        internal override void PerformPause()
        {
            SupportFragmentManager.DispatchState(FragmentState.Started);
            base.PerformPause();
        }

        internal override void PerformStop()
        {
            SupportFragmentManager.DispatchState(FragmentState.ActivityCreated);
            base.PerformStop();
        }

        internal override void PerformDestroy()
        {
            SupportFragmentManager.Destroy();
            base.PerformDestroy();
        }

        /// <summary>Back pops the fragment back stack first, as FragmentActivity does.</summary>
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
                base.OnBackPressed();
        }
    }

    /// <summary>Pages that are fragments, added to the pager (by its id) as their pages are made.</summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;

        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var tag = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = manager.FindFragmentByTag(tag);
            if (fragment == null)
            {
                fragment = GetItem(position);
                manager.AddFragment(fragment, container.Id, tag);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => manager.RemoveFragment((Fragment)@object);

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public static class ShareCompat
    {
        /// <summary>Builds a send intent and hands it to another app (the share sheet).</summary>
        public class IntentBuilder : Java.Lang.Object
        {
            readonly Android.App.Activity activity;
            readonly Intent intent = new Intent("android.intent.action.SEND");

            IntentBuilder(Android.App.Activity activity) { this.activity = activity; }

            public static IntentBuilder From(Android.App.Activity launchingActivity) => new IntentBuilder(launchingActivity);

            public IntentBuilder SetType(string mimeType) { intent.SetType(mimeType); return this; }
            public IntentBuilder SetText(string text) { intent.PutExtra("android.intent.extra.TEXT", text); return this; }
            public void StartChooser() => activity.StartActivity(intent);
        }
    }

    [Flags]
    public enum PopBackStackFlags
    {
        None = 0,
        Inclusive = 1,
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Func<Android.App.Activity> host;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<BackStackRecord> backStack = new List<BackStackRecord>();
        // An entry's id is its index among the manager's back-stack indices: a popped entry's index is
        // free again, and the one freed last is given first (allocBackStackIndex), so ids repeat.
        readonly List<int> freeIds = new List<int>();
        int nextId;

        /// <summary>The fragments of an activity (its host) or of a parent fragment.</summary>
        internal FragmentManager(Func<Android.App.Activity> host, Fragment parent)
        {
            this.host = host;
            Parent = parent;
        }

        internal Android.App.Activity HostActivity => host();
        internal Fragment Parent { get; }

        public event EventHandler BackStackChanged;

        public IList<Fragment> Fragments => added.ToList();

        public int BackStackEntryCount => backStack.Count;

        public IBackStackEntry GetBackStackEntryAt(int index) => backStack[index];

        public FragmentTransaction BeginTransaction() => new BackStackRecord(this);

        /// <summary>An added fragment, else one a back-stack entry removed and keeps.</summary>
        public Fragment FindFragmentByTag(string tag) => tag == null ? null
            : added.LastOrDefault(f => f.Tag == tag) ?? backStack.SelectMany(r => r.Removed).LastOrDefault(f => f.Tag == tag);

        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id);

        /// <summary>The state the fragments follow: their host's.</summary>
        FragmentState HostState => Parent != null ? Parent.State : HostActivity == null ? FragmentState.Initializing
            : HostActivity.State == Android.App.ActivityState.Resumed ? FragmentState.Resumed
            : HostActivity.State == Android.App.ActivityState.Started || HostActivity.State == Android.App.ActivityState.Paused ? FragmentState.Started
            : FragmentState.ActivityCreated;

        ViewGroup Container(int id)
        {
            var root = Parent != null ? Parent.View as ViewGroup : HostActivity?.Content;
            // A fragment without a container (a dialog) shows its view over its host's.
            if (id == 0)
                return root;
            return root?.FindViewById(id) as ViewGroup
                ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + id.ToString("x") + " for fragment");
        }

        /// <summary>Added, and given its view and its host's state at once, or at the end of the pop that adds it.</summary>
        internal void AddFragment(Fragment fragment, int containerId, string tag, bool moveToState = true)
        {
            if (added.Contains(fragment))
                throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
            fragment.FragmentManager = this;
            fragment.Id = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.IsRemoving = false;
            added.Add(fragment);
            if (moveToState)
                MoveToState(fragment);
        }

        void MoveToState(Fragment fragment)
        {
            fragment.Attach(Container(fragment.Id));
            fragment.MoveTo(HostState);
        }

        readonly List<(Type type, int id)> inflated = new List<(Type, int)>();

        /// <summary>A &lt;fragment&gt; of a layout being inflated: made and added once the layout's view is in place.</summary>
        internal void AddOnInflate(Type type, int id) => inflated.Add((type, id));

        internal void AddInflated()
        {
            var pending = inflated.ToList();
            inflated.Clear();
            foreach (var (type, id) in pending)
                AddFragment((Fragment)Activator.CreateInstance(type), id, null);
        }

        internal void RemoveFragment(Fragment fragment, bool kept = false)
        {
            if (!added.Remove(fragment))
                return;
            fragment.IsRemoving = true;
            fragment.Detach(kept);
        }

        internal void DispatchState(FragmentState state)
        {
            foreach (var fragment in added.ToList())
                fragment.MoveTo(state);
        }

        /// <summary>The transactions still pending run first, while the host's views are there.</summary>
        internal void DestroyAll()
        {
            ExecutePendingTransactions();
            foreach (var fragment in added.AsEnumerable().Reverse().ToList())
                RemoveFragment(fragment);
            foreach (var fragment in backStack.SelectMany(r => r.Removed).Distinct().Where(f => f.State == FragmentState.Created).Reverse().ToList())
                fragment.Detach();
        }

        internal void Run(BackStackRecord record)
        {
            record.Apply();
            if (record.Name != null || record.AddedToBackStack)
            {
                record.Id = freeIds.Count > 0 ? freeIds[^1] : nextId++;
                freeIds.Remove(record.Id);
                backStack.Add(record);
                BackStackChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        readonly List<Action> pending = new List<Action>();
        bool destroyed;

        /// <summary>The host activity is destroyed: what is pending runs now, and nothing committed later.</summary>
        internal void Destroy()
        {
            DestroyAll();
            destroyed = true;
        }

        /// <summary>Committed work runs on the main looper, in commit order; none once the host is destroyed.</summary>
        internal void Enqueue(BackStackRecord record)
        {
            if (destroyed)
                return;
            lock (pending)
                pending.Add(() => Run(record));
            new Handler(Looper.MainLooper).Post(() => ExecutePendingTransactions());
        }

        public bool ExecutePendingTransactions()
        {
            bool ran = false;
            while (true)
            {
                Action next;
                lock (pending)
                {
                    if (pending.Count == 0)
                        return ran;
                    next = pending[0];
                    pending.RemoveAt(0);
                }
                next();
                ran = true;
            }
        }

        public void PopBackStack() => new Handler(Looper.MainLooper).Post(() => PopBackStackImmediate());

        public void PopBackStack(string name, int flags) => new Handler(Looper.MainLooper).Post(() => PopBackStackImmediate(name, flags));

        public void PopBackStack(int id, int flags) => new Handler(Looper.MainLooper).Post(() => PopBackStackImmediate(id, flags));

        /// <summary>Undoes the newest back-stack transaction; false when the back stack is empty.</summary>
        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            return Pop(backStack.Count - 1);
        }

        /// <summary>Pops down to the entry of that name (and it too when Inclusive).</summary>
        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecutePendingTransactions();
            int index = name == null ? backStack.Count - 1 : backStack.FindLastIndex(r => r.Name == name);
            return index >= 0 && Pop((flags & (int)PopBackStackFlags.Inclusive) != 0 ? index : index + 1);
        }

        public bool PopBackStackImmediate(int id, int flags)
        {
            ExecutePendingTransactions();
            int index = backStack.FindIndex(r => r.Id == id);
            return index >= 0 && Pop((flags & (int)PopBackStackFlags.Inclusive) != 0 ? index : index + 1);
        }

        /// <summary>
        /// The entries are undone together, as Android runs the popped transactions: only the fragments
        /// still added at the end get their views back, one added and removed again in between never does.
        /// </summary>
        bool Pop(int downTo)
        {
            if (downTo < 0 || downTo >= backStack.Count)
                return false;
            for (int i = backStack.Count - 1; i >= downTo; i--)
            {
                backStack[i].Undo();
                freeIds.Add(backStack[i].Id);
                backStack.RemoveAt(i);
            }
            foreach (var fragment in added.Where(f => f.State < FragmentState.ActivityCreated).ToList())
                MoveToState(fragment);
            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>The added fragments and those they hold, depth first.</summary>
        internal IEnumerable<Fragment> All()
            => added.ToList().SelectMany(f => new[] { f }.Concat(f.ChildFragmentManager.All()));

        /// <summary>Each added fragment and those it holds, indented by depth.</summary>
        internal IEnumerable<string> Describe()
        {
            foreach (var fragment in added)
            {
                yield return fragment.ToString();
                foreach (var child in fragment.ChildFragmentManager.Describe())
                    yield return "  " + child;
            }
        }

        public interface IBackStackEntry : Android.Runtime.IJavaObject
        {
            int Id { get; }
            string Name { get; }
        }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitFragmentFade = 4099;

        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Add(Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit);
        public abstract FragmentTransaction SetTransition(int transit);
        public abstract int Commit();
        public abstract int CommitAllowingStateLoss();
        public abstract void CommitNow();
        public abstract void CommitNowAllowingStateLoss();
    }

    /// <summary>A transaction's operations, applied in order and undone in reverse when popped.</summary>
    sealed class BackStackRecord : FragmentTransaction, FragmentManager.IBackStackEntry
    {
        readonly FragmentManager manager;
        readonly List<(string op, int container, Fragment fragment, string tag)> ops = new List<(string, int, Fragment, string)>();
        readonly List<(Fragment fragment, int container, string tag)> removed = new List<(Fragment, int, string)>();
        bool committed;

        public BackStackRecord(FragmentManager manager) { this.manager = manager; }

        internal IEnumerable<Fragment> Removed => removed.Select(r => r.fragment);

        public int Id { get; set; } = -1;
        public string Name { get; private set; }
        public bool AddedToBackStack { get; private set; }

        FragmentTransaction Op(string op, int container, Fragment fragment, string tag)
        {
            ops.Add((op, container, fragment, tag));
            return this;
        }

        public override FragmentTransaction Add(int containerViewId, Fragment fragment) => Op("add", containerViewId, fragment, null);
        public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op("add", containerViewId, fragment, tag);
        public override FragmentTransaction Add(Fragment fragment, string tag) => Op("add", 0, fragment, tag);
        public override FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op("replace", containerViewId, fragment, null);
        public override FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op("replace", containerViewId, fragment, tag);
        public override FragmentTransaction Remove(Fragment fragment) => Op("remove", fragment.Id, fragment, null);

        public override FragmentTransaction AddToBackStack(string name)
        {
            AddedToBackStack = true;
            Name = name;
            return this;
        }

        public override FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public override FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public override FragmentTransaction SetTransition(int transit) => this;

        /// <summary>A transaction commits once; it runs on the main looper.</summary>
        public override int Commit()
        {
            if (committed)
                throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            manager.Enqueue(this);
            return AddedToBackStack ? manager.BackStackEntryCount : -1;
        }

        public override int CommitAllowingStateLoss() => Commit();

        public override void CommitNow()
        {
            committed = true;
            manager.Run(this);
        }

        public override void CommitNowAllowingStateLoss() => CommitNow();

        internal void Apply()
        {
            foreach (var (op, container, fragment, tag) in ops)
            {
                if (op == "replace")
                    foreach (var old in manager.Fragments.Where(f => f.Id == container && f != fragment))
                    {
                        removed.Add((old, old.Id, old.Tag));
                        manager.RemoveFragment(old, AddedToBackStack);
                    }
                if (op == "remove")
                {
                    removed.Add((fragment, fragment.Id, fragment.Tag));
                    manager.RemoveFragment(fragment, AddedToBackStack);
                }
                else
                    manager.AddFragment(fragment, container, tag);
            }
        }

        /// <summary>Popped: the fragments it added leave, those it removed come back.</summary>
        internal void Undo()
        {
            foreach (var (op, container, fragment, tag) in ops.AsEnumerable().Reverse())
                if (op != "remove")
                    manager.RemoveFragment(fragment);
            foreach (var (fragment, container, tag) in removed.AsEnumerable().Reverse())
                manager.AddFragment(fragment, container, tag, false);
        }
    }
}
