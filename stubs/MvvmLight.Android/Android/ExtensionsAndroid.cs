// Stand-in for MvvmLight's Android list extensions (GalaSoft.MvvmLight.Helpers): GetAdapter and
// GetRecyclerAdapter wrap a list in an adapter that follows it.
using System;
using System.Collections.Generic;
using Android.Views;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>
    /// Wraps a list in a list adapter or a recycler adapter, setting only the properties named by
    /// the arguments.
    /// </summary>
    public static class ExtensionsAndroid
    {
        public static ObservableAdapter<T> GetAdapter<T>(this IList<T> list, Func<int, T, View, View> getTemplateDelegate)
        {
            return new ObservableAdapter<T> { DataSource = list, GetTemplateDelegate = getTemplateDelegate };
        }
    }

    public static class ExtensionsAndroid2
    {
        public static ObservableRecyclerAdapter<TItem, CachingViewHolder> GetRecyclerAdapter<TItem>(this IList<TItem> list,
            Action<CachingViewHolder, TItem, int> bindViewHolderDelegate, int listItemResourceId,
            Action<int, View, int, View> onItemClick = null)
        {
            return new ObservableRecyclerAdapter<TItem, CachingViewHolder>
            {
                DataSource = list,
                BindViewHolderDelegate = bindViewHolderDelegate,
                CellLayoutId = listItemResourceId,
                ClickCallback = onItemClick,
            };
        }
    }
}
