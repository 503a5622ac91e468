/*
 * Defines four custom Android widgets. SynchronizableViewPager forwards each of its own touch
 * events to a Slave pager. When that slave is an ISynchronizedViewPager, it raises the slave's
 * IsSynchronizing flag for the duration of the call. NonSwipeableViewPager refuses touch input
 * except while that flag is set, so it moves only with its master. SquareFrameLayout forces an
 * exact square measure, and MySeekBar keeps progress at or above MinAvailable and lets a drag
 * begin only on the thumb.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telriria.Helpers;
using Telriria.Droid.Controllers;
using System;
using System.Linq;


namespace Telriria.Droid.Views
{
    // ViewPager that ignores user swipes unless it is being driven by a synchronizing pager

    public class NonSwipeableViewPager : ViewPager, ISynchronizedViewPager
    {
        public NonSwipeableViewPager(Context context) : base(context)
        {
        }

        public NonSwipeableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected NonSwipeableViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool IsSynchronizing { get; set; }

        /// <summary>
        /// Never intercepting leaves touches on the page's own child views untouched.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Outside a forwarded call it returns false without handling the event, so the user
            // cannot swipe this pager directly.
            if (IsSynchronizing)
            {
                return base.OnTouchEvent(e);
            }
            return false;
        }
    }


    //SquareFrameLayout
    public class SquareFrameLayout : FrameLayout
    {
        public SquareFrameLayout(Context context) : base(context)
        {
        }

        public SquareFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SquareFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SquareFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Only the sizes of the specs are compared, and their modes are ignored. For example, 300
        /// by 500 gives a 300 square and 300 by 0 gives 300. Except when both sizes are 0, the
        /// children are then measured with EXACTLY specs of that size.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int widthSize = MeasureSpec.GetSize(widthMeasureSpec);
            int heightSize = MeasureSpec.GetSize(heightMeasureSpec);
            int size;
            if (widthSize == 0 && heightSize == 0)
            {
                //If there are no constraints on size, let FrameLayout measure
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

                //Now use the smallest of the measured dimensions for both dimensions
                int minSize = Math.Min(MeasuredWidth, MeasuredHeight);
                // In this branch the children keep the measurements made with the original specs;
                // only this layout's own size is squared.
                SetMeasuredDimension(minSize, minSize);
                return;
            }
            else if (widthSize == 0 || heightSize == 0)
            {
                //If one of the dimensions has no restriction on size, set both dimensions to be the 
                //the size of the non-zero dimension
                size = Math.Max(widthSize, heightSize);
            }
            else
            {
                //Both dimensions have restrictions on size, set both dimensions to be the
                //smallest of the two
                size = Math.Min(widthSize, heightSize);
            }
            int newMeasureSpec = MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly);

            base.OnMeasure(newMeasureSpec, newMeasureSpec);
        }
    }

    public class SynchronizableViewPager : ViewPager
    {

        /// <summary>
        /// Any ViewPager can be a slave, but only an ISynchronizedViewPager has IsSynchronizing
        /// raised; a plain ViewPager simply receives the events alongside its own.
        /// </summary>
        public ViewPager Slave { get; set; }

        public SynchronizableViewPager(Context context) : base(context)
        {
            CommonInit();
        }

        public SynchronizableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            CommonInit();
        }

        protected SynchronizableViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            CommonInit();
        }

        private void CommonInit()
        {
            this.PageScrollStateChanged += Master_PageScrollStateChanged;
        }

        /// <summary>
        /// The same MotionEvent, with unchanged coordinates, goes to the slave first and then to
        /// this pager. The flag is true only while the slave's OnTouchEvent runs, so a
        /// NonSwipeableViewPager slave accepts exactly the forwarded events.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Slave != null)
            {
                var i = Slave as ISynchronizedViewPager;
                if (i != null)
                {
                    i.IsSynchronizing = true;
                }
                Slave?.OnTouchEvent(e);
                if (i != null)
                {
                    i.IsSynchronizing = false;
                }
            }
            return base.OnTouchEvent(e);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return base.OnInterceptTouchEvent(ev);
        }

        void Master_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            // Only the transition to idle is acted on, and the dragging and settling states are
            // ignored.
            if (e.State == ViewPager.ScrollStateIdle)
            {
                OnScrollIdle();
            }
        }

        /// <summary>
        /// Called each time scrolling comes to rest; it does nothing here and exists for subclasses
        /// to override.
        /// </summary>
        protected virtual void OnScrollIdle()
        {
        }
    }

    public class MySeekBar : SeekBar
    {
        /// <summary>
        /// Tracks the current gesture: null means no gesture has been decided, true means the
        /// gesture began on the thumb, and false means it began elsewhere. Up and Cancel reset it
        /// to null.
        /// </summary>
        private bool? thumbPressed;

        public MySeekBar(Context context) : base(context)
        {
            Init(null);
        }

        public MySeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs);
        }

        public MySeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs);
        }

        public MySeekBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(attrs);
        }

        protected MySeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init(null);
        }

        /// <summary>
        /// Lower bound on progress, either 0 or the minAvailable XML attribute.
        /// </summary>
        public int MinAvailable { get; set; } = 0;

        private void Init(IAttributeSet attrs)
        {
            UpdateXmlAttributes(attrs);
            this.ProgressChanged += Handle_ProgressChanged;
        }

        private bool UpdateXmlAttributes(IAttributeSet attrs)
        {
            if (attrs == null)
                return false;
            var arr = Context.ObtainStyledAttributes(attrs, Resource.Styleable.MySeekBar, 0, 0);
            MinAvailable = arr.GetInt(Resource.Styleable.MySeekBar_minAvailable, 0);

            return true;
        }

        private void Handle_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Example: with MinAvailable 20, dragging to 5 sets progress to 20. That assignment
            // can raise ProgressChanged again with 20, which then passes the check.
            if (e.Progress < MinAvailable)
                e.SeekBar.Progress = MinAvailable;
        }

        /// <summary>
        /// As a result, a touch that starts on the track away from the thumb is consumed for the
        /// whole gesture and never moves the progress.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            var thumb = this.Thumb;
            if (thumb == null)
            {
                return base.OnTouchEvent(e);
            }
            // An Up or Cancel event ends the gesture; it is passed to the base class only if the
            // thumb was being dragged, so the drag finishes properly.
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            { // Reset 
                if (thumbPressed == true)
                {
                    thumbPressed = null;
                    this.Pressed = false;

                    return base.OnTouchEvent(e);
                }
                thumbPressed = null;
                this.Pressed = false;
                return true;
            }
            if (thumbPressed == true)
            {
                // If the bar is disabled during a drag, the gesture is abandoned and the rest of
                // its events are consumed.
                if (!this.Enabled)
                {
                    thumbPressed = null;
                    this.Pressed = false;

                    return true;
                }
                this.Pressed = true;

                return base.OnTouchEvent(e);
            }
            if (thumbPressed == false)
            {
                this.Pressed = false;
                return true;
            }
            if (thumbPressed == null && e.Action == MotionEventActions.Down)
            { //Decide whether thumb touched
                // The hit test compares the touch point with the thumb drawable's Bounds.
                var rect = new RectF(thumb.Bounds);
                thumbPressed = rect.Contains(e.GetX(), e.GetY());
                if (thumbPressed == true)
                {
                    this.Log("    ****    PRESSED    ****    ");
                    if (!this.Enabled)
                    {
                        thumbPressed = null;
                        this.Pressed = false;
                        return true;
                    }
                    this.Pressed = true;
                    return base.OnTouchEvent(e);
                }
                thumbPressed = false;
                this.Pressed = false;
                this.Log("    ****    NOT PRESSED    ****    ");

                return true;
            }
            // Events before any Down has been decided, such as a Move with the state still null,
            // go straight to the base class.
            return base.OnTouchEvent(e);
        }
    }
}
