// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.CachingViewHolder: a RecyclerView row that
// finds its views once and keeps the bindings made for the item it shows, by key.
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;

namespace GalaSoft.MvvmLight.Helpers
{
    public class CachingViewHolder : RecyclerView.ViewHolder
    {
        readonly Dictionary<int, View> cachedViews = new Dictionary<int, View>();
        readonly Dictionary<object, Binding> bindings = new Dictionary<object, Binding>();

        public CachingViewHolder(View itemView) : base(itemView)
        {
        }

        public T FindCachedViewById<T>(int viewId) where T : View
        {
            if (!cachedViews.TryGetValue(viewId, out var view))
            {
                view = ItemView.FindViewById<T>(viewId);
                cachedViews[viewId] = view;
            }
            return (T)view;
        }

        /// <summary>Detaches and forgets the binding saved under the key; null when none is.</summary>
        public Binding DeleteBinding(object key)
        {
            if (!bindings.TryGetValue(key, out var binding))
                return null;
            binding.Detach();
            bindings.Remove(key);
            return binding;
        }

        public void SaveBinding(object key, Binding binding)
        {
            bindings[key] = binding;
        }
    }
}
