/*
 * Wraps a click action so that repeated clicks within a time window run it only once. OnClick has
 * the (sender, EventArgs) shape, so it can be attached as an event handler.
 */
using System;
using Android.OS;

namespace Telriria.ViewModels.Base
{
    public class SingleClickListener
    {
        private bool hasClicked = false;
        Action<object, EventArgs> _setOnClick;
        int _time;
        public SingleClickListener(Action<object, EventArgs> setOnClick,int time = 1500)
        {
            _setOnClick = setOnClick;
            _time = time;
        }

        /// <summary>
        /// The first click runs the action and sets the flag. Every click, blocked or not, posts a
        /// reset, so the flag clears _time milliseconds (1500 by default) after the earliest
        /// pending click.
        /// </summary>
        public void OnClick(object v, EventArgs e)
        {
            if (!hasClicked)
            {
                _setOnClick.Invoke(v, e);
                hasClicked = true;
            }
            reset();
        }

        private void reset()
        {
            // new Handler() binds to the calling thread's Looper, so OnClick has to run on a
            // thread that has one, such as the UI thread.
            var handler = new Handler();
            handler.PostDelayed(() =>
            {
                hasClicked = false;
            }, _time);
        }
    }
}
