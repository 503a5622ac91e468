// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.ObservableRecyclerAdapter: a RecyclerView
// adapter over a list. Rows are inflated from the cell layout and filled by the bind delegate; a
// list that raises CollectionChanged refreshes the view; a tap selects the row and reports the old
// and the new selection (position and view) to the click callback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Support.V7.Widget;
using Android.Views;

namespace GalaSoft.MvvmLight.Helpers
{
    public class ObservableRecyclerAdapter<TItem, THolder> : RecyclerView.Adapter where THolder : RecyclerView.ViewHolder
    {
        IList<TItem> dataSource;
        RecyclerView recyclerView;
        int selectedPosition = -1;

        public IList<TItem> DataSource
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

        public Action<THolder, TItem, int> BindViewHolderDelegate { get; set; }

        public int CellLayoutId { get; set; }

        public Action<int, View, int, View> ClickCallback { get; set; }

        public override int ItemCount => dataSource?.Count ?? 0;

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            this.recyclerView = recyclerView;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(CellLayoutId, parent, false);
            var holder = (THolder)Activator.CreateInstance(typeof(THolder), view);
            view.Click += (s, e) => OnItemClick(view, holder.AdapterPosition);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            BindViewHolderDelegate?.Invoke((THolder)holder, dataSource[position], position);
        }

        void OnItemClick(View view, int position)
        {
            if (position < 0 || position >= ItemCount)
                return;
            int oldPosition = selectedPosition;
            var oldView = oldPosition < 0 ? null : recyclerView?.GetLayoutManager()?.FindViewByPosition(oldPosition);
            selectedPosition = position;
            ClickCallback?.Invoke(oldPosition, oldView, position, view);
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change redraws every row in this stub, whereas MvvmLight's adapter reports each
            // added, removed, moved or replaced range on its own.
            NotifyDataSetChanged();
        }
    }
}
