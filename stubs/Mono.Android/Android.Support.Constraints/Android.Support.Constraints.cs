// Stand-in for Android.Support.Constraints (the constraint layout library): ConstraintLayout, whose
// children carry its layout parameters (guide percent for a guideline), and Guideline.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.Constraints
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context) { }
        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        protected internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            /// <summary>A guideline's position as a fraction of the layout; -1 when it has none.</summary>
            public float GuidePercent { get; set; } = -1;
        }
    }

    public class Guideline : View
    {
        public Guideline(Context context) : base(context) { }
        public Guideline(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
