/*
 * Makes a ViewPager seem endless by reporting far more pages than there are real items and mapping
 * each pager position back to a real index with a modulo. Subclasses supply the real count and
 * create, initialize and destroy holders. The adapter keys live holders by pager position and
 * re-initializes them on a data change. With fewer than two real items, the pager shows just the
 * real pages.
 */
using Telriria.Helpers;
using GalaSoft.MvvmLight.Helpers;
using System;
using System.Collections.Generic;

namespace Telriria.Droid.Adapters
{
	using Android.Support.V4.View;
	using Android.Views;
	using System;
	using Android.Runtime;
	using Java.Lang;

	public abstract class InfiniteViewPagerAdapter<T> : PagerAdapter where T : InfiniteViewPagerViewHolder
	{
		protected readonly ViewPager ViewPager;
		public abstract int RealCount { get; }
		public abstract T OnCreateViewHolder();
		public abstract void OnInitViewHolder(T viewHolder, int realPosition, int viewPosition);
		public abstract void OnDestroyViewHolder(T viewHolder, int realPosition);
		/// <summary>
		/// Keyed by pager position rather than real index, since many positions share one real
		/// index.
		/// </summary>
		protected readonly Dictionary<int, T> ViewHolders = new Dictionary<int, T>();
		/// <summary>
		/// The real position of the page shown as selected.
		/// </summary>
		protected int SelectedRealPosition;
		public InfiniteViewPagerAdapter(ViewPager viewPager)
		{
			ViewPager = viewPager;
		}

		/// <summary>
		/// Jumps to a position whose modulo equals startingIndex. With RealCount 4, Count is 8004,
		/// 8004 / 4 = 2001 and 2001 % 4 = 1, so the base is 2000 and startingIndex 2 lands on 2002,
		/// real index 2. RealCount must be above zero because the code divides by it.
		/// </summary>
		public virtual void InitWith(int startingIndex)
		{
			var totalCount = Count;
			var totalCountForSingleElement = totalCount / RealCount;
			var totalCountWithoutOverload = totalCountForSingleElement - (totalCountForSingleElement % RealCount);
			SelectedRealPosition = startingIndex;
			ViewPager.SetCurrentItem(totalCountWithoutOverload + startingIndex, false);
		}

		/// <summary>
		/// After the base notification, each in-use holder is re-initialized in place at its
		/// current position.
		/// </summary>
		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();

			foreach (var viewHolder in ViewHolders)
			{
				var holder = viewHolder.Value;
				if (holder.IsInUse)
				{
					var realPosition = GetRealPosition(holder.Position);
					OnInitViewHolder(holder, realPosition, holder.Position);
				}
			}
		}

		public virtual int InfiniteModeCountActivation => 2;
		public bool IsInfiniteModeActive => RealCount >= InfiniteModeCountActivation;

		/// <summary>
		/// With RealCount 3 this gives 6004 pages.
		/// </summary>
		public override int Count => RealCount < InfiniteModeCountActivation ? RealCount : (RealCount * 2000) + 4;
		/// <summary>
		/// PositionNone makes ViewPager treat every page as changed on a data notification.
		/// </summary>
		public override int GetItemPosition(Java.Lang.Object @object) => PagerAdapter.PositionNone;
		protected virtual int GetRealPosition(int position) => position % RealCount;

		/// <summary>
		/// The returned ItemView is the key object that ViewPager later passes to IsViewFromObject
		/// and DestroyItem.
		/// </summary>
		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var realPosition = GetRealPosition(position);
			this.Log($"Instantiate item position: {position} realposition: {realPosition}");

			T viewHolder;
			if (!ViewHolders.TryGetValue(position, out viewHolder))
			{
				viewHolder = OnCreateViewHolder();
				ViewHolders[position] = viewHolder;
			}

			OnInitViewHolder(viewHolder, realPosition, position);
			viewHolder.IsInUse = true;
			viewHolder.Position = position;

			((ViewPager)container).AddView(viewHolder.ItemView);

			return viewHolder.ItemView;
		}

		/// <summary>
		/// Removing the entry means a page returning to this position gets a new holder from
		/// OnCreateViewHolder.
		/// </summary>
		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
		{
			var realPosition = GetRealPosition(position);
			this.Log($"Destroying item position: {position} realposition: {realPosition}");

			T viewHolder;
			if (ViewHolders.TryGetValue(position, out viewHolder))
			{
				OnDestroyViewHolder(viewHolder, realPosition);
				viewHolder.IsInUse = false;
				viewHolder.Position = -1;
				ViewHolders.Remove(position);
			}
			((ViewPager)container).RemoveView((View)(view));
		}
		public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;
	}


	/// <summary>
	/// Holds the page view, whether the page is attached and its pager position (-1 once
	/// destroyed), and raises OnClick with itself when the view is clicked.
	/// </summary>
	public abstract class InfiniteViewPagerViewHolder : GenericBind
	{
		public readonly View ItemView;
		public bool IsInUse { get; set; }
		public int Position { get; set; }

		protected InfiniteViewPagerViewHolder(View itemView)
		{
			ItemView = itemView;
			ItemView.Click += ItemView_Click;
		}

		public event Action<InfiniteViewPagerViewHolder> OnClick;
		private void ItemView_Click(object sender, EventArgs e) => OnClick?.Invoke(this);
	}
}
