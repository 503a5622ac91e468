/*
 * A TypefaceSpan that ignores its family name and puts the supplied Typeface on the paint both for
 * drawing and for measuring, so the text is laid out and drawn with the same font.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Telriria.Droid.Helpers
{
    public class CustomTypefaceSpan : TypefaceSpan
    {
        private Typeface newType;

        public CustomTypefaceSpan(string family, Typeface type) : base(family)
        {
            newType = type;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            applyCustomTypeFace(ds, newType);
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
            applyCustomTypeFace(paint, newType);
        }

        static void applyCustomTypeFace(Paint paint, Typeface tf) 
        {
            paint.SetTypeface(tf);
        }
    }
}
