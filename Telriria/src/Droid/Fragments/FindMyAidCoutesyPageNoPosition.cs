/*
 * Shows the Find My Aid page used when no position is available. It initialises the shared view
 * model for the map-error page and binds its texts. Its button requests fine-location permission
 * if it is not yet granted. Back navigation tries the connection-issue fragment first, then the
 * bottom grid, then the base handling.
 */
using System;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class FindMyAidCoutesyPageNoPosition : BaseFragment<FindMyAidViewModel>
    {
        protected override int LayoutResource => Resource.Layout.FindMyAidCoutesyPageNoPosition;



        public static FindMyAidCoutesyPageNoPosition NewInstance()
        {
            return new FindMyAidCoutesyPageNoPosition
            {
                Arguments = new Bundle()
            };
        }
        /// <summary>
        /// The permission set passed to RequestPermissions when the button finds fine location not
        /// yet granted.
        /// </summary>
        private readonly string[] LocationPermissions =
        {
            Android.Manifest.Permission.AccessFineLocation
        };
        ImageView Image;
        TextView TitleTextView;
        TextView TextTextView;
        Button EnableLocation;


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Vm.Init(FMAPage.MapError);

            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            EnableLocation = view.FindViewById<Button>(Resource.Id.EnableLocation);
            Image = view.FindViewById<ImageView>(Resource.Id.HeaderImageView);

            this.AddBinding(() => Vm.TitleText, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Subtitle, () => TextTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonTitleBottom, () => EnableLocation.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            EnableLocation.Click += GoToSettings;
        }

        void GoToSettings(object sender, EventArgs e)
        {
            //if permission is not granted ask for it, otherwise just go to back
            if (Activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                // 99 is the request code that comes back with the permission result.
                RequestPermissions(LocationPermissions, 99);
            }
            // Runs whether or not permission was requested, so the page is left right after the
            // request is issued, without waiting for the user's answer.
            OnBackPressed();
        }

		public override bool OnBackPressed()
		{
            // The order matters: when both tagged fragments exist, the connection-issue fragment
            // wins, and the grid is only checked when it is absent.
            if (FragmentManager.FindFragmentByTag(nameof(PairingFragmentConnectionIssue)) != null)
            {
                Pop(nameof(PairingFragmentConnectionIssue), 0, true);
                return true;
            }
            else if (FragmentManager.FindFragmentByTag(nameof(StaticNavigationBottomGridFragment)) != null)
            {
                Pop(nameof(StaticNavigationBottomGridFragment), 0, true);
                return true;
            }

            return base.OnBackPressed();
        }
	}
}
