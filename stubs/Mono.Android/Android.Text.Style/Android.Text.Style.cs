// Stand-in for Android.Text.Style (Mono.Android): the typeface span, a style object set on a range
// of text that sets the typeface of the paint the text is measured and drawn with.
namespace Android.Text.Style
{
    public abstract class MetricAffectingSpan : Java.Lang.Object
    {
        public abstract void UpdateDrawState(TextPaint tp);
        public abstract void UpdateMeasureState(TextPaint textPaint);
    }

    public class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family) { Family = family; }

        public string Family { get; }

        public override void UpdateDrawState(TextPaint ds) { }
        public override void UpdateMeasureState(TextPaint paint) { }
    }
}
