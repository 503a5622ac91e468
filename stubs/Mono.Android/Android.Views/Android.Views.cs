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
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; private set; }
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
        public virtual string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public bool IsFocused { get; private set; }

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        /// <summary>True when the view has a Click handler (as a listener answers on Android).</summary>
        public bool HasOnClickListeners => Click != null;

        /// <summary>A tap: only an enabled view that is shown takes it.</summary>
        public virtual bool PerformClick()
        {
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

        View Root => Parent is View parent ? parent.Root : this;

        public virtual T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual View FindViewById(int id) => id == NoId ? null : Descendants().FirstOrDefault(v => v.Id == id);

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

        public virtual void SetBackgroundResource(int resid) { BackgroundResource = resid; }
        public virtual void SetBackgroundColor(Android.Graphics.Color color) { }
        public int BackgroundResource { get; private set; }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void RequestLayout() { }
        public void Invalidate() { }

        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();

        public override string ToString() => GetType().Name + (Id == NoId ? "" : "#" + Id);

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
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32,
    }

    public class KeyEvent : Java.Lang.Object
    {
    }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal IList<View> Children => children;

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, ViewGroup.LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child, -1);
        }

        /// <summary>A view has one parent, as on Android.</summary>
        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            children.Insert(index < 0 ? children.Count : index, child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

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

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = Android.Content.Res.Resources.EntryName("Layout", resource)
                ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            var file = Path.Combine(Android.Host.HostEnvironment.ResourcesDirectory, "layout", name + ".xml");
            if (!File.Exists(file))
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x") + " (layout/" + name + ")");
            var element = XDocument.Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root);
                return root;
            }
            var view = Create(element);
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
                var included = Inflate(ResourceId((string)element.Attribute("layout")), null, false);
                var includeId = (string)element.Attribute(AndroidNs + "id");
                if (includeId != null)
                    included.Id = ResourceId(includeId);
                return included;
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
                if (child.Name.LocalName == "merge")
                    InflateChildren(child, group);
                else if (child.Name.LocalName != "requestFocus")
                    group.AddView(Create(child));
            }
        }

        static Type ViewType(XElement element)
        {
            var name = element.Name.LocalName;
            if (name == "view")
                name = (string)element.Attribute("class");
            if (name == "fragment")
                return typeof(Android.Widget.FrameLayout);
            lock (types)
            {
                if (types.TryGetValue(name, out var known))
                    return known;
                var candidates = name.Contains('.') ? new[] { name } : FrameworkNamespaces.Select(ns => ns + "." + name).ToArray();
                var type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
                    .FirstOrDefault(t => candidates.Any(c => string.Equals(t.FullName?.Replace('+', '.'), c, StringComparison.OrdinalIgnoreCase)))
                    ?? (element.HasElements ? typeof(ViewGroup) : typeof(View));
                types[name] = type;
                return type;
            }
        }

        /// <summary>The attributes the app reads back: id, visibility, enabled, text, hint, checked, progress.</summary>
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
