/*
 * Shows one text in two stacked TextViews from double_text_custom_view and switches its look by
 * making only one of them visible. Text and TextFormatted always write the same value to both
 * views. Switching with SetTextNormalBlack or SetTextBoldRed therefore never reveals stale text.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Telriria.Droid.Views
{
    public class DoubleTextCustomView : FrameLayout
    {
        TextView NormalTextView;
        TextView SelectedTextView;

        public DoubleTextCustomView(Context context) : base (context)
        {
            Init(context);
        }

        public DoubleTextCustomView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        /// <summary>
        /// Every constructor routes to Init, so the child views exist whichever constructor Android
        /// or code uses.
        /// </summary>
        public DoubleTextCustomView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context, attrs);
        }

        public DoubleTextCustomView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context, attrs);
        }

        void Init(Context context, Android.Util.IAttributeSet attrs = null)
        {
            var v = LayoutInflater.From(context).Inflate(Resource.Layout.double_text_custom_view, this, true);
            NormalTextView = v.FindViewById<TextView>(Resource.Id.NormalTextView);
            SelectedTextView = v.FindViewById<TextView>(Resource.Id.SelectedTextView);
        }

        string _text;
        /// <summary>
        /// The plain and formatted setters are independent: the Text getter does not reflect a
        /// later TextFormatted write, and the reverse holds too.
        /// </summary>
        public string Text {
            get => _text;
            set {
                _text = value;
                NormalTextView.Text = value;
                SelectedTextView.Text = value;
            }
        }

        ICharSequence _textFormatted;
        public ICharSequence TextFormatted
        {
            get => _textFormatted;
            set
            {
                _textFormatted = value;
                NormalTextView.TextFormatted = value;
                SelectedTextView.TextFormatted = value;
            }
        }
        

        public void SetTextNormalBlack()
        {
            // Gone on the hidden view lets the shown view take the whole frame. The two switching
            // methods are mirror images of each other.
            SelectedTextView.Visibility = ViewStates.Gone;
            NormalTextView.Visibility = ViewStates.Visible;
        }

        public void SetTextBoldRed()
        {
            NormalTextView.Visibility = ViewStates.Gone;
            SelectedTextView.Visibility = ViewStates.Visible;
        }

    }
}
