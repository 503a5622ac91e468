/*
 * Feeds an Android ExpandableListView from an observable collection of FAQ items, with one group
 * per question and its answer as the single child row. The generic base subscribes to the
 * collection's change event. On each change it lets the subclass rebuild its cached lists and then
 * tells the list view to redraw. The subclass flattens the items into parallel lists indexed by
 * group position, which the view callbacks and the link click handler read back. Tapping a link
 * row either opens an external URI through an intent or asks the owning fragment's view model to
 * navigate to an internal destination.
 */
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using Telriria.Models;
using Android.App;
using Telriria.Droid.Helpers;

namespace Telriria.Droid.Fragments
{
    /// <summary>
    /// Adapter base that ties redraws to an ObservableCollection. The subscription is made once, in
    /// the constructor, so every add, remove, move or replace on that collection runs
    /// Collection_CollectionChanged.
    /// </summary>
    public abstract class MvvmExpandableListAdapter<T> : BaseExpandableListAdapter
    {
        protected ObservableCollection<T> Collection;

        public MvvmExpandableListAdapter(ObservableCollection<T> collection)
        {
            this.Collection = collection;
            this.Collection.CollectionChanged += Collection_CollectionChanged;
        }

        /// <summary>
        /// Hook for subclasses, empty here. An adapter that does not override it still gets
        /// NotifyDataSetChanged on each change, but redraws from whatever data it already holds.
        /// </summary>
        protected virtual void OnCollectionChanged(ObservableCollection<T> collection)
        {

        }

        /// <summary>
        /// The subclass rebuilds its cached lists in OnCollectionChanged before NotifyDataSetChanged
        /// runs.
        /// </summary>
        protected void Collection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(this.Collection);
            NotifyDataSetChanged();
        }
    }


    public class ExpandableListAdapter : MvvmExpandableListAdapter<FaqItem>
    {
        /// <summary>
        /// Used both to inflate row layouts and to start the activity for external links.
        /// </summary>
        private Activity _context;
        private List<string> _listDataHeader; // header titles
        /// <summary>
        /// lstExtLink, lstIntLink, internalItem and lstLabel each get exactly one entry per FAQ
        /// item, blank or null when not applicable, so index N in every list belongs to group N.
        /// </summary>
        List<string> lstExtLink;
        List<string> lstIntLink;
        List<FaqItem> internalItem;
        List<string> lstLabel;
        // child data in format of header title, child title
        private Dictionary<string, List<string>> _listDataChild;

        /// <summary>
        /// Kept only so internal links can reach the fragment's view model for navigation.
        /// </summary>
        FaqFragment FragmentFaq;


        public ExpandableListAdapter(FaqFragment fragment, Activity context, ObservableCollection<FaqItem> collection) : base(collection)
        {
            FragmentFaq = fragment;
            _context = context;
            FnGetListData(collection);
        }

        /// <summary>
        /// Discards the previous lists and rebuilds all of them in collection order. Example: an
        /// item whose Link.Type is "internalLink" adds its Destination to lstIntLink, itself to
        /// internalItem and "" to lstExtLink. Any other type puts the Destination in lstExtLink and
        /// null in internalItem. An item with no Link adds a blank or null to all four lists.
        /// </summary>
        void FnGetListData(ObservableCollection<FaqItem> collection)
        {
            _listDataHeader = new List<string>();
            lstExtLink = new List<string>();
            lstIntLink = new List<string>();
            internalItem = new List<FaqItem>();
            lstLabel = new List<string>();
            _listDataChild = new Dictionary<string, List<string>>();

            var Lista = collection;

            int index = 0;
            foreach (var i in Lista)
            {
                _listDataHeader.Add(i.Question);
                List<string> lstchild = new List<string>();
                lstchild.Add(i.Answer);

                // A pattern test against object, so this branch runs only when Link is not null.
                if (i.Link is object)
                {
                    if (i.Link.Type == "internalLink")
                    {
                        lstIntLink.Add(i.Link?.Destination);
                        internalItem.Add(i);
                        lstExtLink.Add("");
                    }
                    else
                    {
                        lstIntLink.Add("");
                        internalItem.Add(null);
                        lstExtLink.Add(i.Link?.Destination);
                    }
                    lstLabel.Add(i.Link.Label);
                }
                else { lstExtLink.Add(""); lstIntLink.Add(""); internalItem.Add(null); lstLabel.Add(""); }

                // The dictionary is keyed by question text, and TryAdd keeps the first entry for a
                // repeated key. Two items with the same question therefore both show the first
                // item's answer, while the link lists still follow each item's own position.
                _listDataChild.TryAdd(_listDataHeader[index], lstchild);
                index++;
            }
        }

        protected override void OnCollectionChanged(ObservableCollection<FaqItem> collection)
        {
            FnGetListData(collection);
            base.OnCollectionChanged(collection);
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Goes from position to header text and then to the child list. Lookups depend on the
            // same key scheme FnGetListData used.
            return _listDataChild[_listDataHeader[groupPosition]][childPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var childText = (string)GetChild(groupPosition, childPosition);
            bool reused = false;

            // reused is true only when the view was just inflated. The click handler below is
            // therefore attached once per view and not again each time a recycled view is rebound.
            if (convertView == null)
            {
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.item_faq, null);
                reused = true;
            }

            var txtListChild = (TextView)convertView.FindViewById(Resource.Id.lblListItem);
            txtListChild.FromHtml(childText);
            txtListChild.MakeLinksClickable(null);

            var txtLbl_Link = (TextView)convertView.FindViewById(Resource.Id.txt_label);
            var linkLayout = (LinearLayout)convertView.FindViewById(Resource.Id.link_layout);

            if (reused)
            {
                linkLayout.Click += LinkLayout_Click;
            }

            // Rewritten on every bind because a recycled view may now belong to a different group.
            // LinkLayout_Click reads this tag back to find the group.
            linkLayout.Tag = groupPosition;

            txtLbl_Link.PaintFlags |= Android.Graphics.PaintFlags.UnderlineText;

            string extlnk = lstExtLink[groupPosition];
            string intlnk = lstIntLink[groupPosition];

            // The link row shows when either link slot is non-blank, with its text taken from
            // lstLabel. Otherwise the row is removed from the layout.
            if (!string.IsNullOrWhiteSpace(extlnk) || !string.IsNullOrWhiteSpace(intlnk))
            {
                txtLbl_Link.Text = lstLabel[groupPosition];
                linkLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                linkLayout.Visibility = ViewStates.Gone;
            }

            return convertView;
        }

        void LinkLayout_Click(object sender, EventArgs e)
        {
            View view = sender as View;

            if (view == null) { return; }

            // Unboxes the group position that GetChildView stored in the tag.
            var groupPosition = (int)view.Tag;

            string extlnk = lstExtLink[groupPosition];
            string intlnk = lstIntLink[groupPosition];

            // The external link is tried first. The internal path runs only when the external slot
            // is blank, which FnGetListData arranges for every internalLink item.
            if (!string.IsNullOrWhiteSpace(extlnk))
            {
                TxtListChildExtLink_Click(extlnk);
            }
            else if (!string.IsNullOrWhiteSpace(intlnk))
            {
                TxtListChildIntLink_Click(intlnk, internalItem[groupPosition]);
            }
        }

       

        private void TxtListChildIntLink_Click(string v, FaqItem item)
        {
            Toast.MakeText(_context, "Internal Link", ToastLength.Long);

            // Navigates with the destination read from the item itself. The v argument carries the
            // same string.
            FragmentFaq.Vm.GoTo(item.Link.Destination);
        }

        private void TxtListChildExtLink_Click(string link)
        {
            // An ActionView intent with the parsed URI lets the system pick an app that can open
            // the link.
            var oIntent = new Intent(Intent.ActionView);
            oIntent.SetData(Android.Net.Uri.Parse(link));
            _context.StartActivity(oIntent);
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Each group's child list is built with one answer, so this returns 1 for every group.
            return _listDataChild[_listDataHeader[groupPosition]].Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _listDataHeader[groupPosition];
        }

        public override int GroupCount
        {
            get { return _listDataHeader.Count; }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var headerTitle = (string)GetGroup(groupPosition);

            convertView = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.item_faq_header, null);


            var lblListHeader = (TextView)convertView.FindViewById(Resource.Id.txt_title);
            lblListHeader.Text = headerTitle;

            var imgIcon = (ImageView)convertView.FindViewById(Resource.Id.img_header);
            var linePlaceholder = convertView.FindViewById(Resource.Id.view_line);

            // Marks the title and icon as selected while the group is open. The separator line is
            // shown only when the group is collapsed.
            lblListHeader.Selected = isExpanded;
            imgIcon.Selected = isExpanded;

            if (isExpanded)
            {
                linePlaceholder.Visibility = ViewStates.Gone;
            }
            else
            {
                linePlaceholder.Visibility = ViewStates.Visible;
            }

            return convertView;
        }

        /// <summary>
        /// Ids are plain positions and the lists are rebuilt on every collection change, so they
        /// cannot be stable.
        /// </summary>
        public override bool HasStableIds => false;

        public override bool IsChildSelectable(int groupPosition, int childPosition) => true;

        #region ViewHolder
        private class ViewHolderItem : Java.Lang.Object
        {
        }
        #endregion
    }
}
