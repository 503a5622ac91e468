/*
 * Shows the pairing step that waits while the hearing aids boot. It initializes the shared pairing
 * view model and binds its HTML title and body strings one way into two labels as formatted text.
 * It then plays the view model's frame animation in an image view and registers itself as the
 * animation listener.
 */
using System.Linq.Expressions;

using Android.OS;
using Android.Views;
using Android.Widget;

using Telriria.Droid.Base;
using Telriria.Droid.Helpers;

using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;

using Nito.AsyncEx;

using static Telriria.ViewModels.PairingViewModel;

namespace Telriria.Droid.Fragments
{
	[Android.Runtime.Preserve(AllMembers = true)]
	[PageRouteAttribute(PageRoute.StorePairingTurnHearingAidsOnWaitingBoot)]
	public class PairingFragmentTurnHearingOnWaitingBoot : BaseFragment<ViewModels.PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
	{
		ImageView animatedImage;
		TextView TitleTextView;
		TextView TextTextView;

		FramesSequenceAnimation framesSequenceAnimation;

		#region Fragment Setup

		protected override int LayoutResource => Resource.Layout.page_pairing_animation_turn_on_hearings;

		public static PairingFragmentTurnHearingOnWaitingBoot NewInstance() => new PairingFragmentTurnHearingOnWaitingBoot { Arguments = new Bundle() };

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// Init must come first, because the bindings and the animation below read TitleString,
			// TextString and Animation from the view model.
			Vm.Init();

			animatedImage = view.FindViewById<ImageView>(Resource.Id.pairingFragmentTurnHearingOnWaitingBootPage_AnimationImageView);
			TitleTextView = view.FindViewById<TextView>(Resource.Id.pairingFragmentTurnHearingOnWaitingBootPage_TitleLabel);
			TextTextView = view.FindViewById<TextView>(Resource.Id.pairingFragmentTurnHearingOnWaitingBootPage_TextLabel);

			// HtmlToTextConverter converts the HTML strings to formatted text, so the labels'
			// TextFormatted is bound instead of Text.
			this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
			this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

			// The page is the animation's listener and is called back through AnimationStopped.
			framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);
			// A repeat count of 0 means looping, with one-shot off. Any nonzero count, for example
			// 2, sets one-shot on.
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

		#endregion


		/// <summary>
		/// The listener callback does nothing here, so stopping the animation does not change the
		/// page.
		/// </summary>
		public void AnimationStopped()
		{
		}
	}
}
