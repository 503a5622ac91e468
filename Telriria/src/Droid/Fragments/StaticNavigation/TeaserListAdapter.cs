using System;
using MvvmHelpers;
using Android.Support.V7.Widget;
using Telriria.Helpers;
using Telriria.Models;
using Android.Content;
using Android.Views;
using Telriria.Droid.Activities;
using Telriria.ViewModels;
using TeaserViewHolders = Telriria.Droid.Controllers.Companion;
using Telriria.Droid.Fragments.Main;

namespace Telriria.Droid.Fragments.StaticNavigation
{
    /// <summary>
    /// Chooses one of six teaser layouts from each teaser's Type string and opens a teaser in a
    /// modal on tap.
    /// </summary>
    public class TeaserListAdapter : RecyclerView.Adapter
    {
        public ObservableRangeCollection<WatchedTeaser> mTeaserList;
        public HomeActivity Activity;
        public Context mContext;
        public TeaserViewModel mTeaserViewModel;

        public TeaserListAdapter(ObservableRangeCollection<WatchedTeaser> TeaserList, HomeActivity activity, Context context,TeaserViewModel teaserViewModel)
        {
            mTeaserList = TeaserList;
            Activity = activity;
            mContext = context;
            mTeaserViewModel = teaserViewModel;
        }

        //CREATE NEW VIEW FOR RECYCLERVIEW
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            TeaserViewHolders.TeaserBaseViewHolder vh = null;

            switch (viewType)
            {
                // These numbers must match the values returned by GetItemViewType.
                case 1: //type 1 - classic image/title/description/action
                    vh = TeaserViewHolders.TeaserType1ViewHolder.NewInstance(parent, true);
                    break;
                case 2: //type 2 - only image
                    vh = TeaserViewHolders.TeaserType2ViewHolder.NewInstance(parent, true);
                    break;
                case 3: //type 3 - only video
                    vh = TeaserViewHolders.TeaserType3ViewHolder.NewInstance(parent, true);
                    break;
                case 4: //type 4 - image with action
                    vh = TeaserViewHolders.TeaserType4ViewHolder.NewInstance(parent, true);
                    break;
                case 5: //type 5 - video with description and action
                    vh = TeaserViewHolders.TeaserType5ViewHolder.NewInstance(parent, true);
                    break;
                case 6: //type 6 - only title
                    vh = TeaserViewHolders.TeaserType6ViewHolder.NewInstance(parent, true);
                    break;
                // Type 0, which GetItemViewType returns for an unknown type string, falls back to
                // the type 1 layout.
                default:
                    vh = TeaserViewHolders.TeaserType1ViewHolder.NewInstance(parent, true);
                    break;
            }
            // Each holder is subscribed once when created, so rebinding it does not stack up click
            // handlers.
            vh.OnViewClick += Vh_OnViewClick;


            return vh;
        }

        // PUT VALUES FROM ARRAY IN TEXT VIEWS FOR RECYCLERVIEW
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as TeaserViewHolders.TeaserBaseViewHolder;

            // WatchedTeaser and Teaser are both set on every bind, so a recycled holder shows and
            // opens the current item.
            viewHolder.WatchedTeaser = mTeaserList[position];
            viewHolder.Teaser = mTeaserList[position].Teaser;

        }

        private void Vh_OnViewClick(TeaserViewHolders.TeaserBaseViewHolder obj)
        {
            // The modal gets the watched teaser that is bound to the holder when the tap happens.
            Activity.OpenModal(CompanionModalMainFragment.NewInstance(obj.WatchedTeaser), false);
        }

        //IF YOU NEED DIFFERENT VIEWTYPE FOR RECYCLERVIEW ELEMENTS IN RELATIONSHIP WITH POSITION
        public override int GetItemViewType(int position)
        {
            // Unknown or differently cased type strings return 0 and are shown with the type 1
            // layout.
            switch (mTeaserList[position].Teaser.Type)
            {
                case "type1"://type 1 - classic image/title/description/action
                    return 1;
                case "type2"://type 2 - only image
                    return 2;
                case "type3"://type 3 - only video
                    return 3;
                case "type4"://type 4 - image with action
                    return 4;
                case "type5"://type 5 - video with description and action
                    return 5;
                case "type6"://type 6 - only title
                    return 6;
                default:
                    return 0;
            }
        }

        public override int ItemCount
        {
            get { return mTeaserList.Count; }//RECYCLERVIEW NUMBER OF ELEMENTS IN LIST
        }



    }
}
