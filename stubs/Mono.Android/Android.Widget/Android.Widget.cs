// Stand-in for Android.Widget (Mono.Android): the widgets the app's layouts hold, keeping their
// state (text, checked, progress…) and raising their events when it changes or when the host
// performs a user action (a tap toggles a compound button, typing sets an EditText's text, a drag
// sets a SeekBar's progress from the user); the layouts (LinearLayout, FrameLayout…) as plain view
// groups; Toast, recorded in the host's list and written to the console when shown. No drawing.
using System;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// The duration and context are ignored here; on Android the duration sets how long the
        /// toast stays on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            // Instead of showing a toast on screen, this stub records the text in the host's list,
            // under its lock, and prints it to the console.
            lock (Android.Host.HostEnvironment.Toasts)
                Android.Host.HostEnvironment.Toasts.Add(text);
            System.Console.WriteLine("Toast: " + text);
        }
    }

    public class TextView : View
    {
        Java.Lang.ICharSequence text = new Java.Lang.String("");

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public string Text
        {
            get => text.ToString();
            set => TextFormatted = new Java.Lang.String(value ?? "");
        }

        /// <summary>Setting the text raises TextChanged and AfterTextChanged, as the TextWatcher hears it.</summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get => text;
            set
            {
                var before = text.ToString();
                text = value ?? new Java.Lang.String("");
                // Setting text equal to the current text raises no events in this stub, unlike
                // Android, whose TextView notifies its text watchers on every setText call, even
                // when the text is the same.
                if (before == text.ToString())
                    return;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text, 0, before.Length, text.Length()));
                AfterTextChanged?.Invoke(this, new Android.Text.AfterTextChangedEventArgs(text as Android.Text.IEditable ?? new Android.Text.SpannableStringBuilder(text.ToString())));
            }
        }

        /// <summary>
        /// The buffer type is ignored; only the text is kept.
        /// </summary>
        public void SetText(string value, BufferType type) => Text = value;
        public void SetText(Java.Lang.ICharSequence text, BufferType type) => TextFormatted = text;
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public void SetText(int resid) => Text = Context.Resources.GetString(resid);

        public string Hint { get; set; }
        public Java.Lang.ICharSequence HintFormatted
        {
            get => Hint == null ? null : new Java.Lang.String(Hint);
            set => Hint = value?.ToString();
        }

        public Android.Graphics.Color LinkTextColor { get; private set; }
        public void SetLinkTextColor(Android.Graphics.Color color) => LinkTextColor = color;

        /// <summary>The drawables at the start, top, end and bottom of the text.</summary>
        public Android.Graphics.Drawables.Drawable[] CompoundDrawables { get; private set; } = new Android.Graphics.Drawables.Drawable[4];

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
            => CompoundDrawables = new[] { left, top, right, bottom }.Select(id => id == 0 ? null : Context.Resources.GetDrawable(id)).ToArray();

        public void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom)
            => CompoundDrawables = new[] { left, top, right, bottom };
        public string Error { get; set; }
        public Android.Graphics.PaintFlags PaintFlags { get; set; }
        public Android.Views.GravityFlags Gravity { get; set; }
        public int CurrentTextColor { get; private set; }

        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color.ToArgb();

        /// <summary>Colours by state: the text shows the colour of its current state (checked, selected, enabled).</summary>
        public void SetTextColor(Android.Content.Res.ColorStateList colors)
        {
            TextColors = colors;
            var on = new System.Collections.Generic.List<string>();
            if (this is CompoundButton compound && compound.Checked) on.Add("state_checked");
            if (Selected) on.Add("state_selected");
            if (Enabled) on.Add("state_enabled");
            var match = colors.Items.FirstOrDefault(i => i.states.All(on.Contains));
            // Only the checked, selected and enabled states are considered, and only at the moment
            // of this call. When no item matches, the previous colour stays. On Android the list's
            // default colour applies instead, and the colour is picked again whenever the view's
            // state changes later.
            if (match.states != null)
                CurrentTextColor = match.color.ToArgb();
        }

        public Android.Content.Res.ColorStateList TextColors { get; private set; }

        public override string ToString() => base.ToString() + " \"" + Text + "\"";

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        protected Button(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected EditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Any index is stored as given, unlike Android, where an index outside the text throws
        /// IndexOutOfBoundsException.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = index; }
        public int SelectionStart { get; private set; }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        public Android.Graphics.Drawables.Drawable ButtonDrawable { get; private set; }
        public void SetButtonDrawable(int resId) => ButtonDrawable = resId == 0 ? null : Context.Resources.GetDrawable(resId);
        public void SetButtonDrawable(Android.Graphics.Drawables.Drawable drawable) => ButtonDrawable = drawable;

        /// <summary>A tap toggles it first, as on Android.</summary>
        public override bool PerformClick()
        {
            // A disabled or hidden button returns false without toggling here. On Android,
            // CompoundButton.performClick toggles regardless and returns whether a click listener
            // handled it.
            if (!Enabled || !IsShown)
                return false;
            Toggle();
            base.PerformClick();
            // This always returns true after the toggle, whether or not a click listener ran.
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CheckBox(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ToggleButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Switch(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A tap checks it; it does not uncheck itself (its group does).</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ImageView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        Android.Graphics.Drawables.Drawable drawable;
        Android.Graphics.ColorFilter colorFilter;

        /// <summary>The drawable shown (what a runner or test reads instead of pixels), with the view's colour filter.</summary>
        public Android.Graphics.Drawables.Drawable Drawable
        {
            get => drawable;
            private set
            {
                drawable = value;
                if (colorFilter != null)
                    drawable?.SetColorFilter(colorFilter);
            }
        }

        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : new Android.Graphics.Drawables.ResourceDrawable(resId);
        public void SetImageBitmap(Android.Graphics.Bitmap bm) => Drawable = bm == null ? null : new Android.Graphics.Drawables.BitmapDrawable(Context.Resources, bm);
        public void SetImageURI(Android.Net.Uri uri) => Drawable = uri == null ? null : Android.Graphics.Drawables.Drawable.CreateFromPath(uri.ToString());

        /// <summary>The level of a level-list image (which of its images shows).</summary>
        public void SetImageLevel(int level) => drawable?.SetLevel(level);

        public void ClearColorFilter() => SetColorFilter((Android.Graphics.ColorFilter)null);

        /// <summary>
        /// The scale type is ignored in this stub; Android stores it and uses it to fit the image.
        /// </summary>
        public void SetScaleType(ScaleType scaleType) { }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType() { }

            public static ScaleType FitCenter { get; } = new ScaleType();
            public static ScaleType CenterCrop { get; } = new ScaleType();
        }
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;

        public void SetColorFilter(Android.Graphics.ColorFilter cf)
        {
            colorFilter = cf;
            drawable?.SetColorFilter(cf);
        }

        public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) => SetColorFilter(new Android.Graphics.PorterDuffColorFilter(color, mode));
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        protected ImageButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ProgressBar(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Lowering Max below the current progress leaves Progress as it was here, unlike Android,
        /// where setMax lowers the progress to the new maximum.
        /// </summary>
        public virtual int Max { get; set; } = 100;

        /// <summary>Kept within 0..Max, as on Android.</summary>
        public virtual int Progress
        {
            get => progress;
            set => SetProgress(value, false);
        }

        internal void SetProgress(int value, bool fromUser)
        {
            value = Math.Max(0, Math.Min(Max, value));
            if (value == progress)
                return;
            progress = value;
            OnProgressRefresh(fromUser);
        }

        internal virtual void OnProgressRefresh(bool fromUser) { }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        /// <summary>The thumb's drawable; the theme's own until the app sets one.</summary>
        public Android.Graphics.Drawables.Drawable Thumb { get; set; } = new Android.Graphics.Drawables.StateListDrawable();
        protected SeekBar(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        internal override void OnProgressRefresh(bool fromUser)
            => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));

        /// <summary>The user drags the thumb to a value: a press (touch starts), progress changes from the user, a release (touch stops).</summary>
        public void Drag(int value)
        {
            // A disabled slider takes no touch.
            if (!Enabled)
                return;
            long now = System.Environment.TickCount64;
            DispatchTouchEvent(Android.Views.MotionEvent.Obtain(now, now, Android.Views.MotionEventActions.Down, 0, 0, 0));
            SetProgress(value, true);
            DispatchTouchEvent(Android.Views.MotionEvent.Obtain(now, now + 100, Android.Views.MotionEventActions.Up, 0, 0, 0));
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected FrameLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected LinearLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Orientation Orientation { get; set; }

        protected internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public float Weight { get; set; }
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RelativeLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A radio group: checking one of its buttons unchecks the others.</summary>
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId { get; private set; } = NoId;

        public override void AddView(View child, int index)
        {
            base.AddView(child, index);
            if (child is RadioButton button)
                button.CheckedChange += (s, e) => { if (e.IsChecked) Check(button.Id); };
        }

        public void Check(int id)
        {
            if (id == CheckedRadioButtonId)
                return;
            CheckedRadioButtonId = id;
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton other && other.Id != id)
                    other.Checked = false;
            if (FindViewById(id) is RadioButton checkedButton)
                checkedButton.Checked = true;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Space : View
    {
        public Space(Context context) : base(context) { }
        public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>A list adapter: the views of its items, made on demand.</summary>
    public abstract class BaseAdapter : Java.Lang.Object
    {
        event EventHandler changed;

        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => changed?.Invoke(this, EventArgs.Empty);

        internal void Observe(EventHandler handler) => changed += handler;
        internal void Unobserve(EventHandler handler) => changed -= handler;
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    /// <summary>A view showing an adapter's items: it holds the view of each item, made again when the data changes.</summary>
    public abstract class AdapterView : ViewGroup
    {
        BaseAdapter adapter;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter?.Unobserve(Refresh);
                adapter = value;
                adapter?.Observe(Refresh);
                Refresh(this, EventArgs.Empty);
            }
        }

        public int Count => adapter?.Count ?? 0;

        void Refresh(object sender, EventArgs e)
        {
            var old = new System.Collections.Generic.List<View>(Children);
            RemoveAllViews();
            for (int position = 0; position < Count; position++)
                AddView(adapter.GetView(position, position < old.Count ? old[position] : null, this));
            OnDataChanged();
        }

        internal virtual void OnDataChanged() { }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public int SelectedItemPosition { get; private set; } = -1;
        public int DropDownWidth { get; set; }

        /// <summary>Selecting another item raises ItemSelected, as the user's choice does.</summary>
        public void SetSelection(int position)
        {
            if (position == SelectedItemPosition || position < 0 || position >= Count)
                return;
            SelectedItemPosition = position;
            // ItemSelected is raised at once, inside this call. On Android, Spinner reports a new
            // selection later, during a layout pass.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, Adapter.GetItemId(position)));
        }

        internal override void OnDataChanged()
        {
            if (SelectedItemPosition >= Count)
                SelectedItemPosition = -1;
            if (SelectedItemPosition < 0 && Count > 0)
                SetSelection(0);
        }
    }

    /// <summary>Stars the user sets (Rating, within NumStars, in steps of StepSize).</summary>
    public class RatingBar : ProgressBar
    {
        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int NumStars { get; set; } = 5;
        public float StepSize { get; set; } = 0.5f;

        /// <summary>
        /// The rating is stored as given, unlike Android. On Android, setting the rating converts
        /// it to progress, which keeps it within 0..NumStars and rounds it to steps of StepSize.
        /// </summary>
        public float Rating { get; set; }
    }

    /// <summary>A number the user picks between MinValue and MaxValue.</summary>
    public class NumberPicker : LinearLayout
    {
        int value;

        public NumberPicker(Context context) : base(context) { }
        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public string[] DisplayedValues { get; private set; }
        IFormatter formatter;

        public void SetDisplayedValues(string[] displayedValues) => DisplayedValues = displayedValues;
        public void SetOnValueChangedListener(IOnValueChangeListener onValueChangedListener) => valueListener = onValueChangedListener;
        IOnValueChangeListener valueListener;
        public void SetFormatter(IFormatter formatter) => this.formatter = formatter;

        public int Value
        {
            get => value;
            set => this.value = Math.Max(MinValue, Math.Min(MaxValue, value));
        }

        public interface IOnValueChangeListener : Android.Runtime.IJavaObject
        {
            void OnValueChange(NumberPicker picker, int oldVal, int newVal);
        }

        public interface IFormatter : Android.Runtime.IJavaObject
        {
            string Format(int value);
        }
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object
    {
        event EventHandler changed;

        public abstract int GroupCount { get; }
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract bool HasStableIds { get; }
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public void NotifyDataSetChanged() => changed?.Invoke(this, EventArgs.Empty);

        internal void Observe(EventHandler handler) => changed += handler;
    }

    /// <summary>Groups with their children shown while the group is expanded; a tap on a group toggles it.</summary>
    public class ExpandableListView : ViewGroup
    {
        BaseExpandableListAdapter adapter;
        readonly System.Collections.Generic.HashSet<int> expanded = new System.Collections.Generic.HashSet<int>();

        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ChildClickEventArgs> ChildClick;
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        public void SetAdapter(BaseExpandableListAdapter value)
        {
            adapter = value;
            // As on Android, a change of the data is laid out in a later turn of the main looper,
            // not while NotifyDataSetChanged runs.
            adapter.Observe((s, e) => Post(Refresh));
            Refresh();
        }

        public bool ExpandGroup(int groupPosition)
        {
            if (!expanded.Add(groupPosition))
                return false;
            Refresh();
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition))
                return false;
            Refresh();
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            return true;
        }

        void Refresh()
        {
            RemoveAllViews();
            for (int group = 0; group < adapter.GroupCount; group++)
            {
                int g = group;
                var groupView = adapter.GetGroupView(group, expanded.Contains(group), null, this);
                groupView.Click += (s, e) => { if (!CollapseGroup(g)) ExpandGroup(g); };
                AddView(groupView);
                if (!expanded.Contains(group))
                    continue;
                int count = adapter.GetChildrenCount(group);
                for (int child = 0; child < count; child++)
                {
                    int c = child;
                    var childView = adapter.GetChildView(group, child, child == count - 1, null, this);
                    childView.Click += (s, e) => ChildClick?.Invoke(this, new ChildClickEventArgs(this, childView, g, c, adapter.GetChildId(g, c)));
                    AddView(childView);
                }
            }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            {
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
                Id = id;
            }

            public bool Handled { get; set; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public int ChildPosition { get; }
            public long Id { get; }
        }

        public class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }

        public class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context) { }
        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>A window over the screen holding a view; shown, its view is searched like the screen's.</summary>
    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(View contentView, int width, int height)
        {
            ContentView = contentView;
        }

        public View ContentView { get; }
        public bool IsShowing { get; private set; }

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
        {
            // The width, height, gravity and offsets are ignored. The content view becomes a child
            // of the parent's root view, unlike Android, where a popup is shown in a separate
            // window above the activity.
            IsShowing = true;
            (parent?.RootView as ViewGroup)?.AddView(ContentView);
        }

        public void Dismiss()
        {
            IsShowing = false;
            (ContentView.Parent as ViewGroup)?.RemoveView(ContentView);
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }

        public int Year { get; set; }
        public int Month { get; set; }
        public int DayOfMonth { get; set; }
        public long MinDate { get; set; }
    }
}
