/*
 * Shows the pairing step for connecting to a device. After the shared pairing view model is
 * initialized, its title and body strings, given as HTML, are bound one way into two labels. The
 * view model's frame animation then plays in an image view, with this page as its listener.
 */
using System.Linq.Expressions;

using Android.Graphics;
using Android.OS;
using Android.Support.Constraints;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using Telriria.Droid.Base;
using Telriria.Droid.Helpers;

using GalaSoft.MvvmLight.Helpers;

using Nito.AsyncEx;

using SdkManager;

using static Telriria.ViewModels.PairingViewModel;

namespace Telriria.Droid.Fragments
{
	[Android.Runtime.Preserve(AllMembers = true)]
	[PageRouteAttribute(PageRoute.StorePairingConnectingToDevice)]
	public class PairingConnectingToDevicePage : BaseFragment<ViewModels.PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
	{
		TextView TitleTextView;
		TextView TextTextView;

		ImageView animatedImage;

		Handler myHandler;
		FramesSequenceAnimation framesSequenceAnimation;



		#region Fragment Setup

		protected override int LayoutResource => Resource.Layout.page_pairing_connecting;

		public static PairingConnectingToDevicePage NewInstance() => new PairingConnectingToDevicePage { Arguments = new Bundle() };

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// Init runs before the bindings and the animation, which read TitleString, TextString
			// and Animation from the view model.
			Vm.Init();

			TitleTextView = view.FindViewById<TextView>(Resource.Id.pairingConnectingToDevicePage_TitleLabel);
			TextTextView = view.FindViewById<TextView>(Resource.Id.pairingConnectingToDevicePage_TextLabel);
			animatedImage = view.FindViewById<ImageView>(Resource.Id.pairingConnectingToDevicePage_AnimationImageView);

			// HtmlToTextConverter turns the HTML string into formatted text, which is why
			// TextFormatted is the target rather than Text.
			this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
			this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

			// This page is passed in as the listener, so the animation reports back through
			// AnimationStopped.
			framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);
			// A repeat count of 0 turns one-shot off so the sequence loops. Any other count, such
			// as 3, makes it one-shot.
			if (Vm.Animation.AnimationRepeatCount == 0)
			{
				framesSequenceAnimation.SetOneShot(false);
			}
			else
			{
				framesSequenceAnimation.SetOneShot(true);
			}
			framesSequenceAnimation.start();
		}


		public override void OnDestroyView()
		{
			base.OnDestroyView();
		}

        public void OkActionButton()
        {
        }

        #endregion

        /// <summary>
        /// Required by FramesSequenceAnimationListener. Nothing happens on this page when the
        /// animation stops.
        /// </summary>
        public void AnimationStopped()
        {
        }
    }
}
