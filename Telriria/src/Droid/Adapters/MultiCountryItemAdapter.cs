/*
 * Binds CountryLanguage rows into a RecyclerView, each showing a name localized by the view model,
 * an optional flag icon, and a highlight with arrow when its id matches the selected id. A tap
 * goes from MultiCountryViewHolder to this adapter's OnClick, which redraws the list and then
 * passes the view and position to the listener given at construction. SetCollectionCountry swaps
 * in a new list and selected id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Telriria.Models;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Object = Java.Lang.Object;
using StringComparison = System.StringComparison;
namespace Telriria.Droid.Adapters
{
    [Activity(Label = "MultiCountryItemAdapter")]
    public class MultiCountryItemAdapter : RecyclerView.Adapter, IItemClickListener
    {
        private ObservableCollection<CountryLanguage> CollectionCountryLanguage;
        private RecyclerView RecyclerView;
        private bool ShowFlagImage;
        public override int ItemCount => CollectionCountryLanguage.Count;
        private IItemClickListener IItemClickListener;
        private int PositionSelected = -1;
        private string IdItemeSelected = "";
        private MultiCountryViewModel Vm;
        public MultiCountryItemAdapter(RecyclerView recyclerView, bool showFlagImage, MultiCountryViewModel vm, IItemClickListener iItemClickListener, List<CountryLanguage> countries = null)
        {
            RecyclerView = recyclerView;
            // A null countries list becomes an empty collection, so ItemCount is 0 rather than
            // throwing.
            CollectionCountryLanguage = new ObservableCollection<CountryLanguage>(countries ?? new List<CountryLanguage>());
            CollectionCountryLanguage.CollectionChanged += (sender, e) => { NotifyDataSetChanged(); };
            ShowFlagImage = showFlagImage;
            Vm = vm;
            IItemClickListener = iItemClickListener;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View vh = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.multi_country_item_layout, parent, false);

            return new MultiCountryViewHolder(vh, ShowFlagImage);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Nothing can be read at position in an empty list, so binding stops early.
            if (ItemCount == 0)
                return;
            MultiCountryViewHolder item = holder as MultiCountryViewHolder;
            item.CustomTextLabel.Text = Vm.GetStringForKey(CollectionCountryLanguage[position].name);

            if (ShowFlagImage)
            {
                // Any link of this chain may be null; the lowercased image name is resolved to a
                // drawable resource id, and when the chain yields null no image is set on the row.
                var iconId = CollectionCountryLanguage[position].img?.image_name?.ToLower()?.GetDrawableResourceId();
                if (iconId != null) item.IconImageView.SetImageResource((int)iconId);
            }

            // Highlight and arrow follow whether this row's id equals IdItemeSelected; the holder
            // is then pointed back at this adapter so its taps arrive in OnClick.
            item.SetItemSelected(IdItemeSelected.Equals(CollectionCountryLanguage[position].id));
            item.SetItemClickListener(this);
        }
        /// <summary>
        /// ElementAtOrDefault yields null for a position outside the list, such as -1 or a value
        /// equal to ItemCount.
        /// </summary>
        public CountryLanguage GetElementByPosition(int position) => CollectionCountryLanguage.ElementAtOrDefault(position);
        public class MultiCountryViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private IItemClickListener itemClickListener;
            /// <summary>
            /// Icon visibility is fixed once from showFlagImage; the arrow starts hidden and only
            /// SetItemSelected(true) shows it. The whole row view is the click target.
            /// </summary>
            public MultiCountryViewHolder(View itemView, bool showFlagImage) : base(itemView)
            {
                IconImageView= itemView.FindViewById<ImageView>(Resource.Id.icon_image);
                CustomTextLabel = itemView.FindViewById<DoubleTextCustomView>(Resource.Id.country_label);
                ArrowImageView = itemView.FindViewById<ImageView>(Resource.Id.arrow_image);
                this.IconImageView.Visibility = showFlagImage ? ViewStates.Visible : ViewStates.Gone;
                this.ArrowImageView.Visibility = ViewStates.Gone;
                itemView.SetOnClickListener(this);
            }
            public ImageView IconImageView { get; private set; }
            public DoubleTextCustomView CustomTextLabel { get; private set; }
            public ImageView ArrowImageView { get; private set; }

            public void SetItemClickListener(IItemClickListener i)
            {
                itemClickListener = i;
            }

            public void OnClick(View v)
            {
                itemClickListener?.OnClick(v, AdapterPosition);
            }

            public void SetItemSelected(bool isSelected)
            {
                if(isSelected)
                {
                    CustomTextLabel.SetTextBoldRed();
                    ArrowImageView.Visibility = ViewStates.Visible;
                }
                else
                {
                    CustomTextLabel.SetTextNormalBlack();
                    ArrowImageView.Visibility= ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Stores the position, redraws every row, then forwards the click; the outer listener is
        /// called without a null check, so it must be set at construction.
        /// </summary>
        public void OnClick(View itemView, int positon)
        {
            PositionSelected = positon;
            this.NotifyDataSetChanged();
            IItemClickListener.OnClick(itemView, positon);
        }
        /// <summary>
        /// Replaces the backing list with a fresh collection, null becoming empty, resets
        /// PositionSelected to -1, stores the id to highlight and redraws all rows.
        /// </summary>
        public void SetCollectionCountry(string idSelected, List<CountryLanguage> countries)
        {
            CollectionCountryLanguage = new ObservableCollection<CountryLanguage>(countries ?? new List<CountryLanguage>());
            PositionSelected = -1;
            IdItemeSelected = idSelected;
            NotifyDataSetChanged();
        }
    }
}
