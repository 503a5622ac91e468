/*
 * Map fragment meant to sit inside a scroll view. It lays a transparent, full-size wrapper over
 * the map view. On each touch down, the wrapper asks the nearest ancestor ScrollView not to
 * intercept the gesture, so dragging pans the map instead of scrolling the page. The wrapper
 * returns the base intercept result and does not consume touches itself.
 */
using Telriria.Droid.Base;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;

namespace Telriria.Droid.Base
{
    public class NestedSupportMapFragment : MySupportMapFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            // Added last with MatchParent in both directions, so the wrapper covers the whole map
            // and receives touches before it.
            TouchableWrapper touchableWrapper = new TouchableWrapper(Activity);
            touchableWrapper.SetBackgroundColor(Color.Transparent);
            ((ViewGroup)view).AddView(touchableWrapper, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            return view;
        }

        private class TouchableWrapper : FrameLayout
        {
            private ScrollView _ParentScrollView;

            public TouchableWrapper(Android.Content.Context context) : base(context) { }

            public override bool OnInterceptTouchEvent(MotionEvent ev)
            {
                if (ParentScrollView != null && ev.Action == MotionEventActions.Down)
                {
                    Console.WriteLine("NestedSupportMapFragment:: Disabled ParentScrollView");
                    // Requesting on Down is enough because the request applies to the whole
                    // gesture that follows.
                    ParentScrollView.RequestDisallowInterceptTouchEvent(true);
                }
                return base.OnInterceptTouchEvent(ev);
            }

            private ScrollView ParentScrollView
            {
                get
                {
                    // Only a found ScrollView is cached; a null result leaves the field null, so
                    // the search is repeated on later touches.
                    if (_ParentScrollView == null)
                    {
                        _ParentScrollView = FindParentScrollView(Parent as View);
                    }

                    return _ParentScrollView;
                }
            }

            /// <summary>
            /// Walks Parent links upward and returns the first ScrollView. A null parent, or one
            /// that is not a View such as the view root, ends the search with null.
            /// </summary>
            private ScrollView FindParentScrollView(View v)
            {
                if (v == null)
                    return null;

                if (v is ScrollView)
                    return (ScrollView)v;

                return FindParentScrollView(v.Parent as View);
            }
        }
    }
}
