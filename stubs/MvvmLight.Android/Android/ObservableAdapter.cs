// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.ObservableAdapter: a list adapter (spinners,
// list views) over a list; each row's view comes from the template delegate, and a list that
// raises CollectionChanged refreshes the view.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Views;
using Android.Widget;

namespace GalaSoft.MvvmLight.Helpers
{
    public class ObservableAdapter<T> : BaseAdapter<T>
    {
        IList<T> dataSource;

        public IList<T> DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is INotifyCollectionChanged oldList)
                    oldList.CollectionChanged -= OnCollectionChanged;
                dataSource = value;
                if (dataSource is INotifyCollectionChanged newList)
                    newList.CollectionChanged += OnCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        public Func<int, T, View, View> GetTemplateDelegate { get; set; }

        public override int Count => dataSource?.Count ?? 0;

        public override T this[int position] => dataSource[position];

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetTemplateDelegate?.Invoke(position, dataSource[position], convertView) ?? convertView;
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }
    }
}
