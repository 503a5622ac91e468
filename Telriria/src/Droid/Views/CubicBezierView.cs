/*
 * Draws a single cubic Bézier curve across the view's padded content area, from the left edge to
 * the right edge. The start and end heights and the two control-point x positions are fractions of
 * the content size, and each control point shares the y of its nearest end. Every property setter
 * calls Invalidate, and XML attributes are applied through those setters during construction.
 * OnDraw can first draw the grey control polygon, then a wider border stroke under the curve, and
 * finally the curve itself, in a solid colour or with a vertical gradient.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Telriria.Droid.Views
{
    public class CubicBezierView : View
    {
        /// <summary>
        /// These are fractions of the padded content width or height. The XML defaults 1, 0, 0, 1
        /// give an S-curve from the top-left corner to the bottom-right one; a view created in code
        /// with no attributes keeps them at 0.
        /// </summary>
        private float _WidthFactorStart;
        private float _WidthFactorEnd;
        private float _HeightFactorStart;
        private float _HeightFactorEnd;
        private bool _DrawControlPath;
        private float _StrokeWidth;
        private Android.Graphics.Color _StrokeColorSolid;
        /// <summary>
        /// Both gradient colours must be set for the gradient to be used; if either is null, the
        /// curve is drawn in StrokeColorSolid.
        /// </summary>
        private Android.Graphics.Color? _StrokeColorGradientStart;
        private Android.Graphics.Color? _StrokeColorGradientEnd;
        private Android.Graphics.Color _StrokeBorderColor;
        private float _StrokeBorderWidth;

        public float WidthFactorStart
        {
            get { return _WidthFactorStart; }
            set { _WidthFactorStart = value; Invalidate(); }
        }

        public float WidthFactorEnd
        {
            get { return _WidthFactorEnd; }
            set { _WidthFactorEnd = value; Invalidate(); }
        }

        public float HeightFactorStart
        {
            get { return _HeightFactorStart; }
            set { _HeightFactorStart = value; Invalidate(); }
        }

        public float HeightFactorEnd
        {
            get { return _HeightFactorEnd; }
            set { _HeightFactorEnd = value; Invalidate(); }
        }

        public bool DrawControlPath
        {
            get { return _DrawControlPath; }
            set { _DrawControlPath = value; Invalidate(); }
        }

        public float StrokeWidth
        {
            get { return _StrokeWidth; }
            set { _StrokeWidth = value; Invalidate(); }
        }

        public Android.Graphics.Color StrokeColorSolid
        {
            get { return _StrokeColorSolid; }
            set { _StrokeColorSolid = value; Invalidate(); }
        }

        public Android.Graphics.Color? StrokeColorGradientStart
        {
            get { return _StrokeColorGradientStart; }
            set { _StrokeColorGradientStart = value; Invalidate(); }
        }

        public Android.Graphics.Color? StrokeColorGradientEnd
        {
            get { return _StrokeColorGradientEnd; }
            set { _StrokeColorGradientEnd = value; Invalidate(); }
        }

        public Android.Graphics.Color StrokeBorderColor
        {
            get { return _StrokeBorderColor; }
            set { _StrokeBorderColor = value; Invalidate(); }
        }

        public float StrokeBorderWidth
        {
            get { return _StrokeBorderWidth; }
            set { _StrokeBorderWidth = value; Invalidate(); }
        }

        private Paint paint;
        private Path path;

        public CubicBezierView(Android.Content.Context context) : base(context)
        {
            Init(null);
        }

        public CubicBezierView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs);
        }

        public CubicBezierView(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init(attrs);
        }

        /// <summary>
        /// UpdateXmlAttributes runs before path and paint exist. This is fine because the setters
        /// it calls only invalidate and never touch them.
        /// </summary>
        private void Init(IAttributeSet attrs)
        {
            UpdateXmlAttributes(attrs);
            path = new Path();
            paint = new Paint(PaintFlags.AntiAlias);
            paint.SetStyle(Paint.Style.Stroke);
        }

        /// <summary>
        /// Returns false and changes nothing when there are no attributes, so a view built from
        /// code keeps the fields' default values.
        /// </summary>
        private bool UpdateXmlAttributes(IAttributeSet attrs)
        {
            if (attrs == null)
                return false;
            var arr = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CubicBezierView, 0, 0);
            WidthFactorStart = arr.GetFloat(Resource.Styleable.CubicBezierView_widthFactorStart, 1f);
            WidthFactorEnd = arr.GetFloat(Resource.Styleable.CubicBezierView_widthFactorEnd, 0f);
            HeightFactorStart = arr.GetFloat(Resource.Styleable.CubicBezierView_heightFactorStart, 0f);
            HeightFactorEnd = arr.GetFloat(Resource.Styleable.CubicBezierView_heightFactorEnd, 1f);
            DrawControlPath = arr.GetBoolean(Resource.Styleable.CubicBezierView_drawControlPath, false);
            // Widths are read as dimension pixel sizes: the stroke defaults to 3 px and the border
            // to 0 px, which turns the border off.
            StrokeWidth = arr.GetDimensionPixelSize(Resource.Styleable.CubicBezierView_strokeWidth, 3);
            // The gradient colours are assigned only when present, so a missing one stays null.
            if (arr.HasValue(Resource.Styleable.CubicBezierView_strokeColorGradientStart))
            {
                StrokeColorGradientStart = arr.GetColor(Resource.Styleable.CubicBezierView_strokeColorGradientStart, 0);
            }
            if (arr.HasValue(Resource.Styleable.CubicBezierView_strokeColorGradientEnd))
            {
                StrokeColorGradientEnd = arr.GetColor(Resource.Styleable.CubicBezierView_strokeColorGradientEnd, 0);
            }
            if (arr.HasValue(Resource.Styleable.CubicBezierView_strokeColorSolid))
            {
                StrokeColorSolid = arr.GetColor(Resource.Styleable.CubicBezierView_strokeColorSolid, 0);
            }
            else
            {
                // Without an XML colour the curve is green, and the border below defaults to
                // white.
                StrokeColorSolid = Android.Graphics.Color.Green;
            }
            StrokeBorderWidth = arr.GetDimensionPixelSize(Resource.Styleable.CubicBezierView_strokeBorderWidth, 0);
            if (arr.HasValue(Resource.Styleable.CubicBezierView_strokeBorderColor))
            {
                StrokeBorderColor = arr.GetColor(Resource.Styleable.CubicBezierView_strokeBorderColor, 0);
            }
            else
            {
                StrokeBorderColor = Android.Graphics.Color.White;
            }
            return true;
        }

        /// <summary>
        /// Cached from OnSizeChanged, and OnDraw reads these; before the first size change both are
        /// 0.
        /// </summary>
        int CanvasWidth, CanvasHeight;
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            this.CanvasWidth = w;
            this.CanvasHeight = h;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // Example: a 200×100 view with 10 px padding gives height 80 and weight (content
            // width) 180, so startX is 10 and endX is 190. With factors 1, 0, 0, 1, the curve runs
            // from (10,10) through controls (190,10) and (10,90) to (190,90).
            int height = this.CanvasHeight - this.PaddingTop - this.PaddingBottom;
            int weight = this.CanvasWidth - this.PaddingRight - this.PaddingLeft;
            float startX = this.PaddingLeft;
            float endX = weight + this.PaddingLeft;
            float controlPointX = weight * WidthFactorStart + this.PaddingLeft;
            float controlPointX2 = weight * WidthFactorEnd + this.PaddingLeft;
            float startY = height * HeightFactorStart + this.PaddingTop;
            float endY = height * HeightFactorEnd + this.PaddingTop;
            if (DrawControlPath)
            {
                // The shared path is reset before each layer, otherwise the segments of earlier
                // layers would be drawn again.
                path.Reset();
                // The shader is cleared because a gradient left on the shared paint by the
                // previous frame would override Color.
                paint.SetShader(null);
                paint.Color = Android.Graphics.Color.Gray;
                paint.StrokeWidth = 1;
                path.MoveTo(startX, startY);
                path.LineTo(controlPointX, startY);
                path.LineTo(controlPointX2, endY);
                path.LineTo(endX, endY);
                canvas.DrawPath(path, paint);
            }
            // The border is the same curve stroked StrokeWidth plus twice the border width and
            // drawn before the main stroke, which covers its centre. For example, a 3 px stroke
            // with a 2 px border gives a 7 px underlay, with 2 px showing on each side.
            if (StrokeBorderWidth > 0)
            {
                path.Reset();
                paint.SetShader(null);
                paint.Color = StrokeBorderColor;
                paint.StrokeWidth = StrokeWidth + (StrokeBorderWidth * 2);
                path.MoveTo(startX, startY);
                path.CubicTo(controlPointX, startY, controlPointX2, endY, endX, endY);
                canvas.DrawPath(path, paint);
            }
            path.Reset();
            if (this.StrokeColorGradientStart.HasValue && this.StrokeColorGradientEnd.HasValue)
            {
                // The gradient runs vertically at x 0 from startY to endY, so the colour changes
                // with height along the curve, and mirror tiling repeats it beyond those rows.
                var gradient = new LinearGradient(0, startY, 0, endY, this.StrokeColorGradientStart.Value, this.StrokeColorGradientEnd.Value, Shader.TileMode.Mirror);
                paint.SetShader(gradient);
            }
            else
            {
                paint.SetShader(null);
                paint.Color = StrokeColorSolid;
            }
            paint.StrokeWidth = StrokeWidth;
            path.MoveTo(startX, startY);
            path.CubicTo(controlPointX, startY, controlPointX2, endY, endX, endY);
            canvas.DrawPath(path, paint);
        }
    }
}
