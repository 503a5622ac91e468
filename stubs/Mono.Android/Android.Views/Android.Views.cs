// Stand-in for Android.Views (Mono.Android): View with the state the app reads and sets (id,
// visibility, enabled, selected, alpha, tag…) and the events the host raises when it performs a
// user action (PerformClick raises Click), ViewGroup holding its children, and LayoutInflater
// building views from the app's layout XML (res/layout/<name>.xml beside the program; the layout
// and view ids are the generated Resource class's). No drawing, no measuring.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context context) { Context = context; }
        /// <summary>
        /// attrs is ignored here; on Android the View constructor reads the standard attributes,
        /// while here LayoutInflater.Apply sets the few that are read back.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; private set; }
        public Android.Content.Res.Resources Resources => Context.Resources;
        public float Elevation { get; set; }
        public OverScrollMode OverScrollMode { get; set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        /// <summary>Moves the content; listeners hear of the change.</summary>
        public virtual void ScrollTo(int x, int y)
        {
            int oldX = ScrollX, oldY = ScrollY;
            ScrollX = x;
            ScrollY = y;
            if (oldX != x || oldY != y)
                OnScrollChanged(x, y, oldX, oldY);
        }

        public float GetX() => X;
        public float GetY() => Y;

        /// <summary>Nothing is laid out on a screen: a view is at its own position in the window.</summary>
        public void GetLocationInWindow(int[] outLocation)
        {
            // Only the view's own X and Y relative to its parent are given; Android adds the
            // offsets of every parent up to the window.
            outLocation[0] = (int)X;
            outLocation[1] = (int)Y;
        }

        /// <summary>Calls the click handlers directly, even on a disabled view.</summary>
        public bool CallOnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>The next focusable view after this one in the screen's order (Down and Forward), or the one before.</summary>
        public View FocusSearch(FocusSearchDirection direction)
        {
            var order = Root.Descendants().Where(v => v.Focusable || v is Android.Widget.EditText).ToList();
            int index = order.IndexOf(this);
            int next = direction == FocusSearchDirection.Up || direction == FocusSearchDirection.Backward ? index - 1 : index + 1;
            return next >= 0 && next < order.Count ? order[next] : null;
        }

        internal void DetachedFromWindow() => ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
        public virtual int Id { get; set; } = NoId;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Selected { get; set; }
        public virtual bool Pressed { get; set; }
        public virtual bool Activated { get; set; }
        public virtual bool Clickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual float Alpha { get; set; } = 1;
        public virtual Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public bool IsFocused { get; private set; }

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        IOnTouchListener touchListener;

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        /// <summary>A touch reaches the view: its touch listener or Touch handlers first, then OnTouchEvent unless they handled it.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // The touch listener and the Touch handlers are kept apart here, and the handlers run
            // when the listener returns false; in Xamarin.Android the Touch event is itself the
            // view's touch listener, so SetOnTouchListener replaces it.
            if (touchListener != null && Enabled && touchListener.OnTouch(this, e))
                return true;
            if (Touch != null && Enabled)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>A clickable view (one with a click listener is) takes the touch and clicks on its release; a disabled one takes it without a click.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            bool clickable = Clickable || HasOnClickListeners;
            if (!Enabled || !clickable)
                return clickable;
            if (e.Action == MotionEventActions.Up)
                PerformClick();
            return true;
        }

        /// <summary>The view scrolled (a scroll view or a list moved its content).</summary>
        protected void OnScrollChanged(int l, int t, int oldl, int oldt) => ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, l, t, oldl, oldt));

        /// <summary>True when the view has a Click handler (as a listener answers on Android).</summary>
        public bool HasOnClickListeners => Click != null;

        /// <summary>A tap: only an enabled view that is shown takes it.</summary>
        public virtual bool PerformClick()
        {
            // Android's PerformClick calls the listener even on a disabled or hidden view; here
            // such a view gives false without a click.
            if (!Enabled || !IsShown)
                return false;
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetOnClickListener(IOnClickListener listener)
        {
            Click = null;
            if (listener != null)
                Click += (s, e) => listener.OnClick(this);
        }

        /// <summary>Shown: visible itself and in every parent.</summary>
        public bool IsShown => Visibility == ViewStates.Visible && (!(Parent is View parent) || parent.IsShown);

        public bool RequestFocus()
        {
            // Any view takes focus here and true is always returned; on Android a view that is not
            // focusable or not shown refuses and gives false.
            if (IsFocused)
                return true;
            foreach (var other in Root.Descendants().Where(v => v.IsFocused))
                other.SetFocus(false);
            SetFocus(true);
            return true;
        }

        public void ClearFocus()
        {
            if (IsFocused)
                SetFocus(false);
        }

        void SetFocus(bool focused)
        {
            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
        }

        public View RootView => Root;

        /// <summary>The token of the window the view is attached to (an activity's content root holds one); null while detached.</summary>
        public Android.OS.IBinder WindowToken => Root.windowToken;
        internal Android.OS.IBinder windowToken;

        View Root => Parent is View parent ? parent.Root : this;

        public virtual T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual View FindViewById(int id) => id == NoId ? null : Descendants().FirstOrDefault(v => v.Id == id);

        /// <summary>
        /// Tags are compared by their ToString text here, so different objects with the same text
        /// match; Android compares them with equals.
        /// </summary>
        public View FindViewWithTag(Java.Lang.Object tag) => Descendants().FirstOrDefault(v => Equals(v.Tag?.ToString(), tag?.ToString()));

        /// <summary>This view and the views under it, depth first.</summary>
        public IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    foreach (var v in child.Descendants())
                        yield return v;
        }

        public bool Post(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
        public bool PostDelayed(Action action, long delayMillis) => new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(action, delayMillis);

        public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : new Android.Graphics.Drawables.ResourceDrawable(resid);
        public virtual void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) => Background = background;
        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int PaddingStart => PaddingLeft;
        public int PaddingEnd => PaddingRight;

        // The host neither measures nor lays views out: a view's size is what its layout parameters
        // give, until a measure or layout call of the app sets it.
        int? measuredWidth, measuredHeight;

        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int MeasuredWidth => measuredWidth ?? Math.Max(0, LayoutParameters?.Width ?? 0);
        public int MeasuredHeight => measuredHeight ?? Math.Max(0, LayoutParameters?.Height ?? 0);
        /// <summary>
        /// No state bits are added here: the value equals MeasuredWidth, whereas Android can set
        /// the too-small flag in the high bits.
        /// </summary>
        public int MeasuredWidthAndState => MeasuredWidth;
        public int MeasuredHeightAndState => MeasuredHeight;
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right => laidOut ? right : Left + MeasuredWidth;
        public int Bottom => laidOut ? bottom : Top + MeasuredHeight;
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        int right, bottom;
        bool laidOut;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>
        /// Takes the spec's size whatever its mode; for an unspecified spec, Android's default uses
        /// the suggested minimum size instead.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.measuredWidth = measuredWidth;
            this.measuredHeight = measuredHeight;
        }

        /// <summary>The size the spec allows: exactly its size, at most its size, or the wanted one.</summary>
        public static int ResolveSizeAndState(int size, int measureSpec, int childMeasuredState)
        {
            int specSize = MeasureSpec.GetSize(measureSpec);
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.Exactly: return specSize;
                // The state is dropped: childMeasuredState is ignored, and no too-small flag is
                // set when the spec is smaller, as Android sets it. Size 300 with an AtMost spec
                // of 200 gives plain 200.
                case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
                default: return size;
            }
        }

        /// <summary>Places the view; a new size is reported to OnSizeChanged, then OnLayout runs.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width, oldHeight = Height;
            Left = l;
            Top = t;
            right = r;
            bottom = b;
            laidOut = true;
            if (Width != oldWidth || Height != oldHeight)
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            // changed is always true here; Android passes whether the frame actually changed.
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnDraw(Android.Graphics.Canvas canvas) { }
        public float X { get => Left + TranslationX; set => TranslationX = value - Left; }
        public float Y { get => Top + TranslationY; set => TranslationY = value - Top; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float Rotation { get; set; }

        /// <summary>The view animation running (run to its end at once, on the main looper).</summary>
        public Android.Views.Animations.Animation Animation { get; private set; }

        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            Post(() =>
            {
                if (Animation == animation)
                    animation.Run();
            });
        }

        public void ClearAnimation()
        {
            Animation?.Cancel();
            Animation = null;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public ViewTreeObserver ViewTreeObserver => viewTreeObserver ?? (viewTreeObserver = new ViewTreeObserver(this));
        ViewTreeObserver viewTreeObserver;
        /// <summary>
        /// Both do nothing here: no layout or draw pass follows, as it would on Android.
        /// </summary>
        public void RequestLayout() { }
        public void Invalidate() { }

        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();

        public override string ToString() => GetType().Name + (Id == NoId ? "" : "#" + Id);

        public class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView) { DetachedView = detachedView; }
            public View DetachedView { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v;
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public View V { get; }
            public int ScrollX { get; }
            public int ScrollY { get; }
            public int OldScrollX { get; }
            public int OldScrollY { get; }
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Center = 17,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
    }

    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerUp = 6,
        Mask = 255,
    }

    /// <summary>A touch as the host performs it: an action at a point, at a time.</summary>
    public sealed class MotionEvent : Java.Lang.Object
    {
        MotionEvent(MotionEventActions action, float x, float y, long downTime, long eventTime)
        {
            Action = action;
            X = x;
            Y = y;
            DownTime = downTime;
            EventTime = eventTime;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
            => new MotionEvent(action, x, y, downTime, eventTime);

        public MotionEventActions Action { get; private set; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public float X { get; private set; }
        public float Y { get; private set; }
        public long DownTime { get; }
        public long EventTime { get; }
        public int PointerCount => 1;

        public float GetX() => X;
        public float GetY() => Y;

        public void SetLocation(float x, float y)
        {
            X = x;
            Y = y;
        }

        public void Recycle() { }
    }

    /// <summary>Inflates a menu resource into a menu (the options menu).</summary>
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        internal MenuInflater(Context context) { this.context = context; }

        /// <summary>
        /// Works only with the menus this host makes; any other IMenu fails the cast, while Android
        /// inflates into any Menu.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu) => ((ResourceMenu)menu).Inflate(menuRes);
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
    }

    /// <summary>A measure spec: a mode in the two high bits and a size.</summary>
    public static class MeasureSpec
    {
        const int ModeMask = unchecked((int)0xC0000000);

        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
        public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
        public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32,
    }

    public class KeyEvent : Java.Lang.Object
    {
    }

    /// <summary>Animates view properties: Start sets them to their targets on the main looper, the listener hearing start and end.</summary>
    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<Action> changes = new List<Action>();
        readonly Android.Animation.ValueAnimator animator = Android.Animation.ValueAnimator.OfFloat(0f, 1f);

        internal ViewPropertyAnimator(View view) { this.view = view; }

        ViewPropertyAnimator Change(Action change)
        {
            changes.Add(change);
            return this;
        }

        public ViewPropertyAnimator Alpha(float value) => Change(() => view.Alpha = value);
        public ViewPropertyAnimator TranslationX(float value) => Change(() => view.TranslationX = value);
        public ViewPropertyAnimator TranslationY(float value) => Change(() => view.TranslationY = value);
        public ViewPropertyAnimator ScaleX(float value) => Change(() => view.ScaleX = value);
        public ViewPropertyAnimator ScaleY(float value) => Change(() => view.ScaleY = value);
        public ViewPropertyAnimator Rotation(float value) => Change(() => view.Rotation = value);

        public ViewPropertyAnimator SetDuration(long duration)
        {
            animator.SetDuration(duration);
            return this;
        }

        public ViewPropertyAnimator SetStartDelay(long startDelay)
        {
            animator.StartDelay = startDelay;
            return this;
        }

        /// <summary>
        /// The interpolator is ignored here; Android uses it to shape the animation.
        /// </summary>
        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) => this;

        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener)
        {
            animator.RemoveAllListeners();
            if (listener != null)
                animator.AddListener(listener);
            return this;
        }

        public void Start()
        {
            animator.Update += (s, e) => changes.ForEach(c => c());
            animator.Start();
        }
    }

    /// <summary>Layout listeners hear of a layout pass: the host lays a view out once it is attached (on the main looper).</summary>
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        readonly View view;
        EventHandler globalLayout;

        internal ViewTreeObserver(View view) { this.view = view; }

        public event EventHandler GlobalLayout
        {
            add
            {
                globalLayout += value;
                // Each handler added posts one raise of every handler registered by then; Android
                // instead raises the event after each layout pass.
                view.Post(() => globalLayout?.Invoke(this, EventArgs.Empty));
            }
            remove => globalLayout -= value;
        }
    }

    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        string Title { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsChecked { get; }
        bool IsVisible { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(Java.Lang.ICharSequence title);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon);
        Android.Graphics.Drawables.Drawable Icon { get; }
        void SetShowAsAction(ShowAsAction actionEnum);
    }

    /// <summary>A menu: its items with their ids and titles, added or read from res/menu/&lt;name&gt;.xml.</summary>
    internal sealed class ResourceMenu : Java.Lang.Object, IMenu
    {
        readonly List<ResourceMenuItem> items = new List<ResourceMenuItem>();
        readonly Context context;

        internal ResourceMenu(Context context) { this.context = context; }

        internal ResourceMenu(Context context, int menuRes) : this(context) => Inflate(menuRes);

        public IMenuItem Add(int groupId, int itemId, int order, int titleRes)
        {
            var item = new ResourceMenuItem(itemId, context.Resources.GetString(titleRes));
            items.Add(item);
            return item;
        }

        internal void Inflate(int menuRes)
        {
            var name = Android.Content.Res.Resources.EntryName("Menu", menuRes);
            var file = Path.Combine(Android.Host.HostEnvironment.ResourcesDirectory, "menu", name + ".xml");
            if (name == null || !File.Exists(file))
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x"));
            XNamespace android = "http://schemas.android.com/apk/res/android";
            foreach (var item in XDocument.Load(file).Root.Elements("item"))
            {
                var id = ((string)item.Attribute(android + "id") ?? "").Split('/').Last();
                var title = (string)item.Attribute(android + "title") ?? "";
                items.Add(new ResourceMenuItem(Android.Content.Res.Resources.Identifier("Id", id),
                    title.StartsWith("@string/") ? context.Resources.GetString(Android.Content.Res.Resources.Identifier("String", title.Substring(8))) : title));
            }
        }

        internal IList<ResourceMenuItem> Items => items;

        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => items[index];
        public int Size() => items.Count;
    }

    internal sealed class ResourceMenuItem : Java.Lang.Object, IMenuItem
    {
        internal ResourceMenuItem(int id, string title)
        {
            ItemId = id;
            SetTitle(title);
        }

        public int ItemId { get; }
        public string Title => TitleFormatted.ToString();
        public Java.Lang.ICharSequence TitleFormatted { get; private set; }
        public bool IsChecked { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public Android.Graphics.Drawables.Drawable Icon { get; private set; }

        public IMenuItem SetTitle(string title) => SetTitle(new Java.Lang.String(title ?? ""));
        public IMenuItem SetTitle(Java.Lang.ICharSequence title) { TitleFormatted = title; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetIcon(int iconRes) => SetIcon(iconRes == 0 ? null : new Android.Graphics.Drawables.ResourceDrawable(iconRes));
        public IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon) { Icon = icon; return this; }
        Android.Graphics.Drawables.Drawable IMenuItem.Icon => Icon;
        public void SetShowAsAction(ShowAsAction actionEnum) { }
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 2,
        KeepScreenOn = 128,
        Fullscreen = 1024,
    }

    /// <summary>An activity's or dialog's window: the features, flags and soft input mode asked of it.</summary>
    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public SoftInput SoftInputMode { get; private set; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        /// <summary>
        /// Always true here, and nothing is recorded; Android returns whether the feature is
        /// supported and throws once the content is set.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
    }

    /// <summary>A placeholder that, inflated, puts its layout in its place (keeping its id on the inflated view when it has one).</summary>
    public sealed class ViewStub : View
    {
        public ViewStub(Context context) : base(context) { Visibility = ViewStates.Gone; }
        public ViewStub(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Visibility = ViewStates.Gone;
            var layout = attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "layout");
            if (layout != null)
                LayoutResource = Android.Content.Res.Resources.Identifier("Layout", layout.Split('/').Last());
            var inflatedId = attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "inflatedId");
            if (inflatedId != null)
                InflatedId = Android.Content.Res.Resources.Identifier("Id", inflatedId.Split('/').Last());
        }

        /// <summary>
        /// Setting Visibility does not inflate this view; on Android making a ViewStub visible or
        /// invisible inflates it.
        /// </summary>
        public int LayoutResource { get; set; }
        public int InflatedId { get; set; } = NoId;

        /// <summary>Only once, and only while it is in a parent, as on Android.</summary>
        public View Inflate()
        {
            if (!(Parent is ViewGroup parent))
                throw new Java.Lang.IllegalStateException("ViewStub must have a non-null ViewGroup viewParent");
            if (LayoutResource == 0)
                throw new Java.Lang.IllegalArgumentException("ViewStub must have a valid layoutResource");
            var view = LayoutInflater.From(Context).Inflate(LayoutResource, parent, false);
            if (InflatedId != NoId)
                view.Id = InflatedId;
            int index = parent.IndexOfChild(this);
            parent.RemoveView(this);
            view.LayoutParameters = LayoutParameters;
            parent.AddView(view, index);
            return view;
        }
    }

    /// <summary>A surface a player draws to (nothing is drawn here).</summary>
    public class Surface : Java.Lang.Object
    {
        public Surface(Android.Graphics.SurfaceTexture surfaceTexture) { }
    }

    public interface ISurfaceHolder : Android.Runtime.IJavaObject
    {
    }

    public interface ISurfaceHolderCallback : Android.Runtime.IJavaObject
    {
        void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    /// <summary>A view showing a stream of images: once a listener is set, the host makes its surface available (on the main looper).</summary>
    public class TextureView : View
    {
        ISurfaceTextureListener listener;

        public TextureView(Context context) : base(context) { }
        public TextureView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Android.Graphics.SurfaceTexture SurfaceTexture { get; private set; }

        public ISurfaceTextureListener SurfaceTextureListener
        {
            get => listener;
            set
            {
                listener = value;
                Post(() =>
                {
                    if (SurfaceTexture != null || listener == null)
                        return;
                    SurfaceTexture = new Android.Graphics.SurfaceTexture(0);
                    listener.OnSurfaceTextureAvailable(SurfaceTexture, Width, Height);
                });
            }
        }

        public interface ISurfaceTextureListener : Android.Runtime.IJavaObject
        {
            void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height);
            bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface);
            void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height);
            void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface);
        }
    }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130,
    }

    /// <summary>The system's timeouts and distances for gestures.</summary>
    public class ViewConfiguration : Java.Lang.Object
    {
        public static int DoubleTapTimeout => 300;
    }

    /// <summary>The display of the simulated phone, as DisplayMetrics gives it.</summary>
    public class Display : Java.Lang.Object
    {
        public void GetSize(Android.Graphics.Point outSize)
        {
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            outSize.X = metrics.WidthPixels;
            outSize.Y = metrics.HeightPixels;
        }

        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            outMetrics.Density = metrics.Density;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
        }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }

        public float DimAmount { get; set; }
        public GravityFlags Gravity { get; set; }
        public WindowManagerFlags Flags { get; set; }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal IList<View> Children => children;

        /// <summary>
        /// Never consulted here, since ViewGroup does not pass touches on to its children;
        /// Android's dispatch asks it before each touch goes down to a child.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>A child asks its parents not to take its touches.</summary>
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);

        public bool ClipToPadding { get; private set; } = true;
        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { }

        /// <summary>
        /// Hands the parent's specs to the child unchanged; Android first derives the child's spec
        /// from them, the parent's padding and the child's layout parameters.
        /// </summary>
        protected void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
            => child.Measure(parentWidthMeasureSpec, parentHeightMeasureSpec);

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, ViewGroup.LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child, -1);
        }

        /// <summary>A view has one parent, as on Android; it gets the parent's kind of layout parameters.</summary>
        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // Defaults to MarginLayoutParams of wrap_content size from GenerateLayoutParams;
            // Android's ViewGroup defaults to plain LayoutParams, and only groups that support
            // margins give margin ones.
            if (child.LayoutParameters == null)
                child.LayoutParameters = GenerateLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            children.Insert(index < 0 ? children.Count : index, child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (!children.Remove(view))
                return;
            view.Parent = null;
            // Raised on every removal here, even for a view that was never attached to a window;
            // Android raises it only for a view that was attached.
            view.DetachedFromWindow();
        }

        public virtual void RemoveAllViews()
        {
            // Children removed this way hear no ViewDetachedFromWindow, unlike with RemoveView;
            // Android detaches each attached child here too.
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        /// <summary>The layout parameters of this kind of group, for a child of that size.</summary>
        protected internal virtual LayoutParams GenerateLayoutParams(int width, int height) => new MarginLayoutParams(width, height);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    /// <summary>
    /// Builds views from a layout file. Each element is the view class it names: a framework view
    /// by its short name (Android.Widget, Android.Views), a library or app view by its full Java
    /// name (matched to the .NET type of that name, ignoring case); an unknown element becomes a
    /// plain ViewGroup. &lt;include&gt; inflates the named layout in place, &lt;merge&gt; adds its
    /// children to the root, &lt;fragment&gt; becomes a FrameLayout holding the id.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] FrameworkNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public Context Context => context;

        /// <summary>The fragments the layout's &lt;fragment&gt; elements join (the activity's or the inflating fragment's children).</summary>
        internal Android.Support.V4.App.FragmentManager Fragments { get; set; }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // An xml resource (an xml or drawable one too) inflates as a layout does (all are compiled XML on Android).
            var kind = new[] { "Layout", "Xml", "Drawable" }.FirstOrDefault(k => Android.Content.Res.Resources.EntryName(k, resource) != null)?.ToLowerInvariant();
            var name = (kind == null ? null : Android.Content.Res.Resources.EntryName(char.ToUpperInvariant(kind[0]) + kind.Substring(1), resource))
                ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            var file = Path.Combine(Android.Host.HostEnvironment.ResourcesDirectory, kind, name + ".xml");
            // The build packs a resource file under its name in lower case, so two names that differ in case only are one file.
            if (!File.Exists(file))
                file = Path.Combine(Android.Host.HostEnvironment.ResourcesDirectory, kind, name.ToLowerInvariant() + ".xml");
            if (!File.Exists(file))
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x") + " (" + kind + "/" + name + ")");
            var element = XDocument.Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root);
                return root;
            }
            var view = Create(element);
            if (root != null)
                Sized(view, element, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Create(XElement element)
        {
            if (element.Name.LocalName == "include")
            {
                // A layout whose root is merge cannot be included here, since Inflate rejects
                // merge without a root; Android adds such a layout's children to the including
                // parent.
                var included = Inflate(ResourceId((string)element.Attribute("layout")), null, false);
                var includeId = (string)element.Attribute(AndroidNs + "id");
                // Only the id passes to the included view; Android also applies the include's
                // layout_ sizes and visibility.
                if (includeId != null)
                    included.Id = ResourceId(includeId);
                return included;
            }
            if (element.Name.LocalName == "fragment")
            {
                var holder = new Android.Widget.FrameLayout(context);
                Apply(holder, element);
                var name = (string)element.Attribute(AndroidNs + "name") ?? (string)element.Attribute("class");
                Fragments?.AddOnInflate(ViewType(name, typeof(Android.Support.V4.App.Fragment)), holder.Id);
                return holder;
            }
            var attrs = new AttributeSet(element);
            var type = ViewType(element);
            var view = (View)(type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) is ConstructorInfo withAttrs
                ? withAttrs.Invoke(new object[] { context, attrs })
                : Activator.CreateInstance(type, context));
            Apply(view, element);
            if (view is ViewGroup group)
                InflateChildren(element, group);
            view.FinishInflate();
            return view;
        }

        void InflateChildren(XElement element, ViewGroup group)
        {
            foreach (var child in element.Elements())
            {
                // requestFocus elements are skipped, so no view gets focus from them; Android
                // gives the enclosing view focus.
                if (child.Name.LocalName == "merge")
                    InflateChildren(child, group);
                else if (child.Name.LocalName != "requestFocus")
                    group.AddView(Sized(Create(child), child, group));
            }
        }

        /// <summary>The parent's kind of layout parameters with the element's layout_width and layout_height.</summary>
        View Sized(View view, XElement element, ViewGroup parent)
        {
            int Size(string name)
            {
                // A missing size counts as wrap_content here; Android throws when layout_width or
                // layout_height is absent.
                var value = (string)element.Attribute(AndroidNs + name) ?? "wrap_content";
                if (value == "match_parent" || value == "fill_parent")
                    return ViewGroup.LayoutParams.MatchParent;
                // Any resource reference, such as a dimension, gives wrap_content here instead of
                // its value.
                if (value == "wrap_content" || value.StartsWith("@"))
                    return ViewGroup.LayoutParams.WrapContent;
                var number = float.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray()), System.Globalization.CultureInfo.InvariantCulture);
                // Every unit but px, sp included, is scaled by Density alone: "16sp" at density 2
                // gives 32. Android scales sp by the scaled density and pt, in and mm by their own
                // factors.
                return (int)(value.EndsWith("px") ? number : number * context.Resources.DisplayMetrics.Density);
            }
            view.LayoutParameters = parent.GenerateLayoutParams(Size("layout_width"), Size("layout_height"));
            return view;
        }

        static Type ViewType(XElement element)
        {
            var name = element.Name.LocalName;
            if (name == "view")
                name = (string)element.Attribute("class");
            return ViewType(name, typeof(View));
        }

        /// <summary>The class a layout names: a framework view by its short name, else by its full name, ignoring case, or by the Java name a binding registers.</summary>
        static Type ViewType(string name, Type kind)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out var known))
                    return known;
                // The binding names the Java package android.support.constraint Android.Support.Constraints.
                var candidates = name.Contains('.') ? new[] { name.Replace("android.support.constraint.", "Android.Support.Constraints.") } : FrameworkNamespaces.Select(ns => ns + "." + name).ToArray();
                // An unknown view class becomes a ViewGroup here; Android throws InflateException.
                var type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => kind.IsAssignableFrom(t) && !t.IsAbstract)
                    .FirstOrDefault(t => candidates.Any(c => string.Equals(t.FullName?.Replace('+', '.'), c, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(t.GetCustomAttribute<Android.Runtime.RegisterAttribute>(false)?.Name.Replace('/', '.'), c, StringComparison.Ordinal)))
                    ?? (kind == typeof(View) ? typeof(ViewGroup) : throw new InflateException("Error inflating class " + name));
                types[name] = type;
                return type;
            }
        }

        /// <summary>The attributes the app reads back: id, visibility, enabled, text, hint, checked, progress, a drawable background.</summary>
        void Apply(View view, XElement element)
        {
            string Attr(string name) => (string)element.Attribute(AndroidNs + name);
            if (Attr("id") is string id)
                view.Id = ResourceId(id);
            if (Attr("visibility") is string visibility)
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
            if (Attr("enabled") == "false")
                view.Enabled = false;
            if (Attr("clickable") is string clickable)
                view.Clickable = clickable == "true";
            else if (view is Android.Widget.Button)
                view.Clickable = true;
            if (Attr("tag") is string tag)
                view.Tag = tag;
            if (Attr("background") is string background && background.StartsWith("@drawable/"))
                view.SetBackgroundResource(ResourceId(background));
            if (view is Android.Widget.TextView text)
            {
                if (Attr("text") is string t)
                    text.Text = Text(t);
                if (Attr("hint") is string hint)
                    text.Hint = Text(hint);
            }
            if (view is Android.Widget.CompoundButton compound && Attr("checked") == "true")
                compound.Checked = true;
            if (view is Android.Widget.ProgressBar bar)
            {
                if (Attr("max") is string max)
                    bar.Max = int.Parse(max);
                if (Attr("progress") is string progress)
                    bar.Progress = int.Parse(progress);
            }
        }

        string Text(string value)
            => value.StartsWith("@string/") ? context.Resources.GetString(ResourceId(value)) : value;

        /// <summary>"@+id/name", "@id/name", "@layout/name": the generated Resource class's number.</summary>
        static int ResourceId(string reference)
        {
            var parts = reference.TrimStart('@', '+').Split('/');
            var kind = parts[0] == "id" ? "Id" : char.ToUpperInvariant(parts[0][0]) + parts[0].Substring(1);
            return Android.Content.Res.Resources.Identifier(kind, parts[1]);
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XElement element;
            public AttributeSet(XElement element) { this.element = element; }
            public int AttributeCount => element.Attributes().Count();
            public string GetAttributeValue(string namespaceUri, string name) => (string)element.Attribute(XName.Get(name, namespaceUri ?? ""));
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}
