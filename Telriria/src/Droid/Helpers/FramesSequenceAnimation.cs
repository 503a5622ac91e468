/*
 * Plays a frame-by-frame animation of drawable resources on a View or on a menu item icon, by
 * posting a self-rescheduling Action to a Handler. The constructor takes the frame IDs from an
 * array or from a descriptor's base image name, works out the delay per frame, shows the first
 * frame and prepares bitmap decoding options. start() posts the action once; each run schedules
 * the next one after delayMillis, advances the index with getNext and draws that frame. stop()
 * only clears shouldRun, so the loop ends on its next run, which then notifies the listener. A
 * view detaching from its window triggers Dispose.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using Telriria.Models;
using Telriria.Helpers;

namespace Telriria.Droid.Helpers
{
    public class FramesSequenceAnimation
    {
        private int[] animationFrames;
        private int currentFrame;

        private bool shouldRun;
        private bool isRunning;
        private View TargetView;
        private IMenuItem TargetViewMenuItem;

        private Handler handler;
        private int delayMillis;

        private bool oneShot;

        /// <summary>
        /// Called when the loop ends and then cleared, so a later run ends silently unless a new
        /// listener is set.
        /// </summary>
        private FramesSequenceAnimationListener onAnimationStoppedListener;

        private Bitmap bitmap;
        private BitmapFactory.Options bitmapOptions;

        private Action action;

        private Context context;

        /// <summary>
        /// Static, so start and stop on every instance share one lock; it guards only those calls,
        /// not the posted action.
        /// </summary>
        private static object Lock = new object();

        public interface FramesSequenceAnimationListener
        {
            void AnimationStopped();
        }

        public void SetFramesSequenceAnimationListener(FramesSequenceAnimationListener onAnimationStoppedListener)
        {
            this.onAnimationStoppedListener = onAnimationStoppedListener;
        }

        public int GetCurrentFrame()
        {
            return currentFrame;
        }

        public void SetCurrentFrame(int currentFrame)
        {
            this.currentFrame = currentFrame;
        }

        /// <summary>
        /// The menu item is used only when there is no view. An ImageView gets the frame as its
        /// image; any other view gets it as its background.
        /// </summary>
        private void SetFrame(int frameImageId)
        {
            if((TargetView == null) && (TargetViewMenuItem != null))
            {
                SetFrameToMenuItem(frameImageId);
                return;
            }

            if (TargetView is ImageView)
                (TargetView as ImageView).SetImageResource(frameImageId);
            else
                TargetView.SetBackgroundResource(frameImageId);
        }

        private void SetFrameToMenuItem(int frameImageId)
        {
            TargetViewMenuItem.SetIcon(context.Resources.GetDrawable(frameImageId));
        }

        private void SetFrame(Bitmap frameImageBitmap)
        {
            if (TargetView is ImageView)
                (TargetView as ImageView).SetImageBitmap(frameImageBitmap);
            else
                TargetView.Background = new BitmapDrawable(TargetView.Context.Resources, frameImageBitmap);
        }

        public FramesSequenceAnimation(FramesSequenceAnimationListener onAnimationStoppedListener, View targetView, AnimatorDescriptor descriptor) : this(onAnimationStoppedListener, targetView, null, null, -1, descriptor)
        {
        }

        public FramesSequenceAnimation(FramesSequenceAnimationListener onAnimationStoppedListener, View targetView, int[] animationFrames, int fps) : this(onAnimationStoppedListener, targetView, null, animationFrames, fps, null)
        {
        }

        public FramesSequenceAnimation(FramesSequenceAnimationListener onAnimationStoppedListener, IMenuItem targetView, int[] animationFrames, int fps) : this(onAnimationStoppedListener, null, targetView, animationFrames, fps, null)
        {
        }

        /// <summary>
        /// Either animationFrames or descriptor must be non-null. A supplied array provides the
        /// frames, while a non-null descriptor still sets the timing.
        /// </summary>
        private FramesSequenceAnimation(FramesSequenceAnimationListener onAnimationStoppedListener, View targetView, IMenuItem targetMenuItem, int[] animationFrames, int fps, AnimatorDescriptor descriptor)
        {
            this.context = Application.Context;
            this.onAnimationStoppedListener = onAnimationStoppedListener;
            TargetView = targetView;
            TargetViewMenuItem = targetMenuItem;
            if(animationFrames != null)
            {
                this.animationFrames = animationFrames;
            }
            else
            {
                this.animationFrames = AndroidExtensions.GetImageFramesIDs(descriptor.BaseImageName);
            }

            if(descriptor != null)
            {
                var listLenght = this.animationFrames.Length;
                var duration = (int)(descriptor.AnimationDuration * 1000);
                // Integer division: a 1.5 second duration over 10 frames gives 1500 / 10 = 150 ms
                // per frame.
                this.delayMillis = duration / listLenght;
            }
            else
            {
                // fps must be positive: 30 fps gives 1000 / 30 = 33 ms after truncation, and 0
                // throws DivideByZeroException.
                delayMillis = 1000 / fps;
            }


            currentFrame = -1;

            shouldRun = false;
            isRunning = false;

            // A Handler built without a Looper binds to the calling thread's looper, so
            // construction must happen on a looper thread such as the UI thread; the frames are
            // then drawn on that thread.
            handler = new Handler();

            // A failure to show the first frame is logged and does not stop construction.
            try
            {
                SetFrame(this.animationFrames[0]);
            }
            catch (Exception ex)
            {
                this.Log(ex.ToString());
            }


            bitmapOptions = newOptions();
            // This getNext call moves currentFrame from -1 to 0, so the first frame drawn by
            // start() is index 1.
            bitmap = decode(bitmapOptions, getNext());
            bitmapOptions.InBitmap = bitmap;

            if (TargetView != null)
            {
                // Leaving the window triggers Dispose; menu item targets get no such automatic
                // cleanup.
                TargetView.ViewDetachedFromWindow += delegate
                {
                    Dispose();
                };
            }
        }

        private BitmapFactory.Options newOptions()
        {

            var result = new BitmapFactory.Options();
            result.InSampleSize = 1;
            // A mutable bitmap is needed for reuse through InBitmap. RGB_565 uses 2 bytes per
            // pixel instead of the 4 of ARGB_8888.
            result.InMutable = true;
            result.InJustDecodeBounds = true;
            result.InPurgeable = true;
            result.InInputShareable = true;
            result.InPreferredConfig = Bitmap.Config.Rgb565;
            return result;
        }

        private Bitmap decode(BitmapFactory.Options options, int imageRes)
        {
            if (TargetView != null)
                return BitmapFactory.DecodeResource(TargetView.Resources, imageRes, bitmapOptions);
            else
                return BitmapFactory.DecodeResource(context.Resources, imageRes, bitmapOptions);
        }

        public void SetOneShot(bool oneShot)
        {
            this.oneShot = oneShot;
        }

        /// <summary>
        /// Example with 3 frames: index 2 becomes 3, which wraps to 0 when looping. In one-shot
        /// mode it stays at 2 and shouldRun turns false, so the last frame is drawn and the loop
        /// ends on its next run.
        /// </summary>
        private int getNext()
        {
            currentFrame++;
            if (currentFrame >= animationFrames.Length)
            {
                if (oneShot)
                {//if it is one shot, then show the last frame and stop animation
                    shouldRun = false;
                    currentFrame = animationFrames.Length - 1;
                }
                else
                {
                    currentFrame = 0;
                }
            }
            return animationFrames[currentFrame];
        }

        /// <summary>
        /// Does not halt at once: the action already posted sees shouldRun false on its next run
        /// and ends the loop. With reset, currentFrame becomes 0, so the first frame drawn after a
        /// restart is index 1.
        /// </summary>
        public void stop(bool reset = false)
        {
            lock (Lock)
            {
                shouldRun = false;
                if (reset)
                {
                    currentFrame = 0;
                }
            }
        }

        /**
         * Starts animation
         */
        public void start()
        {
            // shouldRun is set before the isRunning check. A start() that comes after stop() but
            // before the next run keeps the existing loop going instead of posting a second one.
            lock (Lock)
            {
                shouldRun = true;
                if (isRunning)
                    return;

                action = () => {
                    if ((!shouldRun) || (TargetView == null && TargetViewMenuItem == null))
                    {
                        isRunning = false;
                        if (onAnimationStoppedListener != null)
                        {
                            onAnimationStoppedListener.AnimationStopped();
                            onAnimationStoppedListener = null;
                            handler.RemoveCallbacks(action);
                        }
                        return;
                    }

                    isRunning = true;
                    // The next run is scheduled before drawing, so the interval counts from the
                    // start of this run.
                    handler.PostDelayed(action, delayMillis);

                    if(TargetView != null || TargetViewMenuItem != null)
                    {
                        // use in place bitmap to save GC work (when animation images are the same size & type)
                        var nextImageResource = getNext();
                        if (this.bitmap != null)
                        {
                            // On API level 11 and later, the previous bitmap's pixel memory is
                            // freed with Recycle before the next decode.
                            if ((int)Android.OS.Build.VERSION.SdkInt >= 11 && bitmap != null && !bitmap.IsRecycled)
                            {
                                bitmap.Recycle();
                                bitmap = null;
                            }

                            try
                            {
                                bitmap = BitmapFactory.DecodeResource(TargetView.Resources, nextImageResource, bitmapOptions);
                            }
                            catch (Exception e)
                            {
                                bitmap.Recycle();
                                bitmap = null;
                                System.Console.WriteLine("Exception: " + e.StackTrace);
                            }

                            // If decoding produced a bitmap, it is drawn; otherwise the frame
                            // falls back to its resource ID.
                            if (bitmap != null)
                            {
                                SetFrame(bitmap);
                            }
                            else
                            {
                                SetFrame(nextImageResource);
                                bitmap.Recycle();
                                bitmap = null;
                            }

                        }
                        else
                        {
                            try
                            {
                                SetFrame(nextImageResource);
                            }
                            catch (Exception ex)
                            {
                                this.Log("Exception while loading the animation");
                                System.Console.WriteLine(ex);
                                // A frame that fails to load stops the loop, which ends on the
                                // next run and notifies the listener.
                                stop();
                            }
                        }
                    }
                };
                // The first run is posted without delay; each run then posts the next with
                // delayMillis.
                handler.Post(action);
            }
        }

        /// <summary>
        /// Called only from the view's detach event. It stops the loop, removes the current image
        /// from an ImageView or menu item, disposes its managed wrapper and nulls that target so a
        /// pending run ends. Any other kind of view keeps its background and TargetView.
        /// </summary>
        private void Dispose()
        {
            this.stop();

            if (TargetView is ImageView)
            {
                var imageView = TargetView as ImageView;
                var oldDrawable = imageView.Drawable;

                imageView.SetImageDrawable(null);

                oldDrawable?.Dispose();
                TargetView = null;
            }
            else if (TargetViewMenuItem != null)
            {
                var oldDrawable = TargetViewMenuItem.Icon;
                TargetViewMenuItem.SetIcon(null);

                oldDrawable?.Dispose();
                TargetViewMenuItem = null;
            }

        }
    }
}
