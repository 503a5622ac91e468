/*
 * Shows the pairing instruction to turn the hearing aids on. The pairing view model's HTML title,
 * body and button label are bound into a title label, a scrollable text label and a continue
 * button. The button is shown or hidden once from ButtonVisibility. For Li batteries the image is
 * resized before the view model's frame animation starts in it. The continue button runs the view
 * model's ContinueButtonCommand.
 */
using System.Linq.Expressions;
using System.Security.Cryptography.X509Certificates;

using Android.Graphics;
using Android.OS;
using Android.Runtime;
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
	[PageRouteAttribute(PageRoute.StorePairingTurnHearingAidsOn)]
	public class PairingTurnHearingAidsOnPage : BaseFragment<ViewModels.PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
	{
		ImageView animatedImage;
		TextView TitleTextView;
		TextView TextTextView;
		Button ContinueButton;

		FramesSequenceAnimation framesSequenceAnimation;

		#region Fragment Setup

		protected override int LayoutResource => Resource.Layout.page_pairing_instructions;

		public static PairingTurnHearingAidsOnPage NewInstance() => new PairingTurnHearingAidsOnPage { Arguments = new Bundle() };

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// Init runs before every read of the view model below, including ButtonVisibility,
			// batteryType and Animation.
			Vm.Init();

			animatedImage = view.FindViewById<ImageView>(Resource.Id.pairingTurnHearingAidsOnPage_AnimationImageView);
			TitleTextView = view.FindViewById<TextView>(Resource.Id.pairingTurnHearingAidsOnPage_TitleLabel);
			TextTextView = view.FindViewById<TextView>(Resource.Id.pairingTurnHearingAidsOnPage_TextLabel);
			ContinueButton = view.FindViewById<Button>(Resource.Id.pairingTurnHearingAidsOnPage_BottomButton);

			// Lets a long body text scroll inside its label.
			TextTextView.MovementMethod = new ScrollingMovementMethod();

			this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
			this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
			this.AddBinding(() => Vm.ButtonTextString, () => ContinueButton.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

			// ButtonVisibility is read once here, not bound, so a later change in the view model
			// does not show or hide the button. Invisible keeps the button's layout space, unlike
			// Gone.
			if (Vm.ButtonVisibility)
			{
				ContinueButton.Visibility = ViewStates.Visible;
			}
			else
			{
				ContinueButton.Visibility = ViewStates.Invisible;
			}

			// Only for Li batteries, the image takes the devicePreview height and width.
			// GetDimension returns pixels as a float, which is cast to int, and RequestLayout
			// makes the new size take effect.
			if (Vm.batteryType == BatteryType.Li)
			{
				animatedImage.LayoutParameters.Height = (int)this.Resources.GetDimension(Resource.Dimension.devicePreview_height);
				animatedImage.LayoutParameters.Width = (int)this.Resources.GetDimension(Resource.Dimension.devicePreview_width);
				animatedImage.RequestLayout();
			}

			framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);
			// A repeat count of 0 makes the animation loop. Any other count, such as 4, makes it
			// one-shot.
			if (Vm.Animation.AnimationRepeatCount == 0)
			{
				framesSequenceAnimation.SetOneShot(false);
			}
			else
			{
				framesSequenceAnimation.SetOneShot(true);
			}
			framesSequenceAnimation.start();

			// Tapping the button runs the view model's ContinueButtonCommand.
			ContinueButton.SetCommand(nameof(Button.Click), Vm.ContinueButtonCommand);
		}



		#endregion


		/// <summary>
		/// Required by FramesSequenceAnimationListener. The end of the animation triggers nothing
		/// on this page.
		/// </summary>
		public void AnimationStopped()
		{
		}
	}
}
