/*
 * Pages through an unpairing tutorial built from a list of instruction items. Each page is one
 * view with a title, an HTML description, an animated image and a button. The page count follows
 * the live list, and any change to the list tells the pager to refresh. Every button except the
 * last one advances through the owning fragment, and the last one sends it to settings. While
 * building a page, the adapter asks the fragment's view model for that item's data, builds a
 * frame-sequence animation from the view model's animation description, and stores it in the
 * fragment's animations by position.
 */
using System;
using MvvmHelpers;
using System.Collections.Generic;
using System.Collections.Specialized;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.Droid.Base;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;


namespace Telriria.Droid.Fragments.SettingsNavigation
{
    public class UnpairViewPagerAdapter : global::Android.Support.V4.View.PagerAdapter
    {
        Context context;
        Bundle savedInstanceState;

        LayoutInflater mLayoutInflater;

        /// <summary>
        /// The list is held by reference, so items added or removed later change Count. The
        /// CollectionChanged handler attached in the constructor then tells the pager to refresh.
        /// </summary>
        ObservableRangeCollection<Models.InstructionItem> List;

        /// <summary>
        /// Every InstantiateItem call overwrites this field, so it points to the image of the page
        /// built most recently.
        /// </summary>
        ImageView animatedImage;

        UnpairingTutorialFragment Fragment;
        FramesSequenceAnimation framesSequenceAnimation;

        public UnpairViewPagerAdapter(Context context, ObservableRangeCollection<InstructionItem> list, UnpairingTutorialFragment fragment, global::Android.OS.Bundle savedInstanceState)
        {
            List = list;

            this.context = context;

            Fragment = fragment;

            this.savedInstanceState = savedInstanceState;

            mLayoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            List.CollectionChanged += List_CollectionChanged;
        }

        void List_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }



        public override int Count
        {
            get
            {
                return List.Count;
            }
        }

        /// <summary>
        /// InstantiateItem returns the page view itself as its key, so comparing by identity is
        /// enough here. It also lets DestroyItem cast the key back to a View.
        /// </summary>
        public override bool IsViewFromObject(global::Android.Views.View view, Java.Lang.Object obj)
        {
            return view == obj;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView((global::Android.Views.View)@object);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The page is inflated without a parent and then added to the container explicitly
            // further down.
            global::Android.Views.View itemView = mLayoutInflater.Inflate(Resource.Layout.unpairing_page, null);

            TextView textViewIntroPage = itemView.FindViewById<TextView>(Resource.Id.txtPage);

            animatedImage = itemView.FindViewById<ImageView>(Resource.Id.imgUnpairing);

            TextView textViewDescritptionPage = itemView.FindViewById<TextView>(Resource.Id.txtDescriptionPage);

            Button btnUnpair = itemView.FindViewById<Button>(Resource.Id.btnGoNext);

            textViewIntroPage.Text = List[position].Title;
            // A null description becomes an empty string before HTML parsing. MyTagHandler
            // receives any tags that Html.FromHtml does not handle itself.
            textViewDescritptionPage.TextFormatted = Html.FromHtml(List[position].Description ?? "",null,new MyTagHandler());
            btnUnpair.Text = List[position].ButtonTitle;

            // With four items, positions 0 to 2 get a filled primary button that calls
            // GotoNextPage, and position 3 gets an outlined button that calls GotoSettings.
            if (position == List.Count - 1)
            {
                btnUnpair.Click += (sender, e) =>
                {
                    Fragment.GotoSettings();
                };

                btnUnpair.SetBackgroundResource(Resource.Drawable.rounded_button_blue_outline);
                btnUnpair.SetTextColor(context.Resources.GetColor(Resource.Color.primary));
            }
            else
            {
                btnUnpair.Click += (sender, e) =>
                {
                    Fragment.GotoNextPage();
                };

                btnUnpair.SetBackgroundResource(Resource.Drawable.rounded_button_primary_color);
                btnUnpair.SetTextColor(context.Resources.GetColor(Resource.Color.white));
            }

            // The view model is asked for this position's data first, and the AnimDesc read right
            // after is whatever that call leaves in the view model.
            Fragment.Vm.GetDataFromItemAtIndex(position);


            // Positions 0 to 3 each build an animation and store it in Fragment.animations at
            // their own index, but only position 0 starts it here. Positions above 3 get no
            // animation.
            if (position == 0){

                framesSequenceAnimation = new FramesSequenceAnimation(Fragment, animatedImage, Fragment.Vm.AnimDesc);
                // A repeat count of 0 makes the animation loop through SetOneShot(false), and any
                // other count makes it play once.
                if (Fragment.Vm.AnimDesc.AnimationRepeatCount == 0)
                {
                    framesSequenceAnimation.SetOneShot(false);
                }
                else
                {
                    framesSequenceAnimation.SetOneShot(true);
                }

                Fragment.animations[position] =framesSequenceAnimation;
                framesSequenceAnimation.start();
            }
            else if (position == 1)
            {
                
                framesSequenceAnimation = new FramesSequenceAnimation(Fragment, animatedImage, Fragment.Vm.AnimDesc);
                if (Fragment.Vm.AnimDesc.AnimationRepeatCount == 0)
                {
                    framesSequenceAnimation.SetOneShot(false);
                }
                else
                {
                    framesSequenceAnimation.SetOneShot(true);
                }

                Fragment.animations[position] = framesSequenceAnimation;
            }
            else if (position == 2)
            {
                
                framesSequenceAnimation = new FramesSequenceAnimation(Fragment, animatedImage, Fragment.Vm.AnimDesc);
                if (Fragment.Vm.AnimDesc.AnimationRepeatCount == 0)
                {
                    framesSequenceAnimation.SetOneShot(false);
                }
                else
                {
                    framesSequenceAnimation.SetOneShot(true);
                }

                Fragment.animations[position] = framesSequenceAnimation;
            }
            else if (position == 3)
            {
                framesSequenceAnimation = new FramesSequenceAnimation(Fragment, animatedImage, Fragment.Vm.AnimDesc);
                if (Fragment.Vm.AnimDesc.AnimationRepeatCount == 0)
                {
                    framesSequenceAnimation.SetOneShot(false);
                }
                else
                {
                    framesSequenceAnimation.SetOneShot(true);
                }

                Fragment.animations[position] = framesSequenceAnimation;
            }
            
            // The tag is "View" followed by the position, for example "View2" for the third page.
            string tag = "View" + position.ToString();

            itemView.Tag = tag;

            container.AddView(itemView);

            return itemView;
        }
    }
}
