/*
 * An abstract RecyclerView adapter base that adds click and long-click events. Subclasses raise
 * them through OnClick and OnLongClick, passing the clicked view and its adapter position.
 */
using System;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Square.Picasso;
using Telriria.Droid.Helpers;
using Android.Content;
using Android.Text;

namespace Telriria.Droid
{
    public abstract class BaseRecycleViewAdapter : RecyclerView.Adapter
    {
        public event EventHandler<RecyclerClickEventArgs> ItemClick;
        public event EventHandler<RecyclerClickEventArgs> ItemLongClick;

        /// <summary>
        /// The null-conditional invoke makes raising an event with no subscribers a no-op.
        /// </summary>
        protected void OnClick(RecyclerClickEventArgs args) => ItemClick?.Invoke(this, args);
        protected void OnLongClick(RecyclerClickEventArgs args) => ItemLongClick?.Invoke(this, args);
    }

    public class RecyclerClickEventArgs : EventArgs
    {
        public View View { get; set; }
        public int Position { get; set; }
    }

}
