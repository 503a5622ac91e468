/*
 * Shows the home screen's not-connected state: a status image, a description converted from HTML,
 * and a button that runs the view model's reconnect command, all set once when the view is
 * created. A failed connection, passed in at creation, swaps the image for the failure icon. When
 * the view model asks for a Bluetooth check, a modal opens through HomeActivity, and home-state
 * tracking goes to TrackState until the fragment detaches.
 */
using System;
using System.Linq.Expressions;

using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using Telriria.Droid.Base;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels.HomePage;
using Telriria.Droid.Activities;
using GalaSoft.MvvmLight.Command;

using Android.Support.V4.Content;
using GalaSoft.MvvmLight.Helpers;

using Telriria.Droid.Helpers;
using static Telriria.Droid.Helpers.FramesSequenceAnimation;

namespace Telriria.Droid.Fragments.Home
{
    public class HomeReconnectFragment : BaseFragment<HomePageReconnectViewModel>
    {
        protected override int LayoutResource => Resource.Layout.fragment_home_reconnect;

        /// <summary>
        /// hasFailed is kept in the arguments bundle, which Android restores when it recreates the
        /// fragment, rather than in a field.
        /// </summary>
        public static HomeReconnectFragment NewInstance(bool hasFailed = false)
        {
            var frag = new HomeReconnectFragment { Arguments = new Bundle() };
            frag.Arguments.PutBoolean("hasFailed", hasFailed);

            return frag;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            bool hasFailed = this.Arguments.GetBoolean("hasFailed");

            var reconnectImage = view.FindViewById<ImageView>(Resource.Id.notconnected_image);


            //bottom view
            var description = view.FindViewById<TextView>(Resource.Id.home_bottomview_description);
            var button = view.FindViewById<Button>(Resource.Id.home_bottomview_button);


            //firstView
            this.AddBinding(() => Vm.NotConnectedMessage, description, () => description.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ButtonReconnectTitle, button, () => button.Text, BindingMode.OneTime);
            Vm.TriggerHomeStateAndroid += TrackState;

            button.SetCommand("Click", Vm.ReconnectCommand);


            Vm.ShouldPresentBluetoothScreen += Vm_ShouldAskForBluetooth;

            //second card
            if (hasFailed)
            {
                reconnectImage.SetImageResource(Resource.Drawable.home_icon_failconnect);
            }
            else
            {
                reconnectImage.SetImageResource(Resource.Drawable.home_icon_start_disconnect);
            }
        }

        /// <summary>
        /// Opens the Bluetooth check page as a modal without the push animation, and does nothing
        /// when the host is not a HomeActivity.
        /// </summary>
        void Vm_ShouldAskForBluetooth()
        {
            HomeActivity activity = Activity as HomeActivity;
            if (activity == null)
            {
                return;
            }
            var checkBluetoothFragment = GenericModalMainFragment.NewInstance("HomeCheckBluetoothPage");
            activity.OpenModal(checkBluetoothFragment, usePushAnimation: false);
        }

        /// <summary>
        /// Opens the control-center page as a modal without the push animation.
        /// </summary>
        void ReconnectAfterFiveTimes_Click(object sender, EventArgs e)
        {
            var controlCenterFragment = ControlCenterMainFragment.NewInstance();
            (Activity as HomeActivity).OpenModal(controlCenterFragment, usePushAnimation: false);
        }

        /// <summary>
        /// Removes the TrackState subscription added in OnViewCreated.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();

            Vm.TriggerHomeStateAndroid -= TrackState;
        }
    }
}
