/*
 * Drives one page of the control-center pager: it fills the page's views with a program's name,
 * icon, background and adjustment sections, and makes the six adjustment buttons act as a
 * single-choice group. Init loads a program and wires the button handlers, Show selects volume,
 * and Destroy unhooks the handlers and the view-model event. The chosen control is stored in the
 * view model's SelectedControl rather than in the holder. Button clicks and refreshes act only
 * when the page's program is the view model's CurrentProgram, so pages showing other programs
 * leave the selection alone.
 */
using System;
using Android.Graphics;
using Android.Views;
using Telriria.Helpers;
using Telriria.Providers;
using Android.Widget;
using SdkManager;
using Telriria.ViewModels;
using Telriria.Droid.Fragments;
using Telriria.Models;
using Telriria.Droid.Helpers;
using Telriria.ViewModels.Base;

namespace Telriria.Droid.Adapters
{
	/// <summary>
	/// Built on the pager holder base, so InfiniteViewPagerAdapter manages its ItemView, IsInUse
	/// and Position.
	/// </summary>
	public class CustomViewHolder : InfiniteViewPagerViewHolder
	{
		/// <summary>
		/// Source of CurrentProgram, SelectedControl, the enabled state, the personal-program
		/// labels and the edit/save navigation.
		/// </summary>
		public ControlCenterViewModel vm;
		/// <summary>
		/// Supplies Color1 to tint the selected control's icon and Color12 to tint the others.
		/// </summary>
		public ControlCenterFragment ControlCenterFragment;
		/// <summary>
		/// Section containers; Init hides each section the program has no configuration for, and
		/// personalprogram_layout is the save/edit bar.
		/// </summary>
		FrameLayout volume_layout, balance_layout, speechfocus_layout, spatial_layout,
		trendleandbass_layout, windandnoise_layout, personalprogram_layout, personalprogram_layout_save;

		TextView personalprogram_textview;
		ImageView personal_program_image_view;

		ImageView volume_img, speechfocus_img, spatial_img, trendleandbass_img,
		windandnoise_img, balance_img;

		public Button volume_btn, speechfocus_btn, spatial_btn, trendleandbass_btn,
		balance_btn, windandnoise_btn;

		/// <summary>
		/// Marker under each button, shown only for the selected control.
		/// </summary>
		View volume_redline, speechfocus_redline, spatial_redline, trendleandbass_redline,
		balance_redline, windandnoise_redline;

		private readonly ImageView programIcon, main_imageView;
		private readonly TextView main_title;

		/// <summary>
		/// Program last passed to Init; compared with vm.CurrentProgram to decide whether this page
		/// may react to clicks and refreshes.
		/// </summary>
		private IProgram Program;

		/// <summary>
		/// Reads and writes the selection in the view model, so it is not lost when this holder is
		/// destroyed and rebuilt.
		/// </summary>
		ControlCenterControl SelectedButton
		{
			get => vm.SelectedControl;
			set => vm.SelectedControl = value;
		}

		/// <summary>
		/// Looks up every child view once so later calls use cached references; if the layout lacks
		/// an id, that field stays null and the first call on it throws.
		/// </summary>
		public CustomViewHolder(View itemView, ControlCenterViewModel viewModel, ControlCenterFragment controlCenterFragment) : base(itemView)
		{
			vm = viewModel;
			ControlCenterFragment = controlCenterFragment;

			programIcon = (ImageView)itemView.FindViewById(Resource.Id.ControlCenterViewHolder_ProgramIconImageView);

			personalprogram_layout = (FrameLayout)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_PersisonalProgram_FrameLayout);
			volume_layout = (FrameLayout)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_volume_FrameLayout);
			balance_layout = (FrameLayout)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Balance_FrameLayout);
			speechfocus_layout = (FrameLayout)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Speechfocus_FrameLayout);
			spatial_layout = (FrameLayout)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Spatial_FrameLayout);
			trendleandbass_layout = (FrameLayout)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_LowMidHighFrequency_FrameLayout);
			windandnoise_layout = (FrameLayout)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_WindNoiseFrequency_FrameLayout);
			personalprogram_textview = (TextView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_PersonalProgramTextView);
			personal_program_image_view = (ImageView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_PersonalProgramImageView);

			volume_img = (ImageView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Volumeimage);
			speechfocus_img = (ImageView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_SpeechFocusimage);
			spatial_img = (ImageView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Spatialimage);
			trendleandbass_img = (ImageView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_LowMidHighFrequencyimage);
			windandnoise_img = (ImageView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_WindNoiseFrequencyimage);
			balance_img = (ImageView)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Balanceimage);
			//Button

			volume_btn = (Button)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Volume_Button);
			speechfocus_btn = (Button)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Speechfocus_Button);
			spatial_btn = (Button)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Spatial_Button);
			trendleandbass_btn = (Button)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_LowMidHighFrequency_Button);
			balance_btn = (Button)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Balance_Button);
			windandnoise_btn = (Button)ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_WindNoiseFrequency_Button);
			//redline
			volume_redline = ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_volume_Redline);
			speechfocus_redline = ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Speechfocusd_Redline);
			spatial_redline = ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Spatial_Redline);
			trendleandbass_redline = ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_LowMidHighFrequency_Redline);
			windandnoise_redline = ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_WindNoiseFrequency_Redline);
			balance_redline = ItemView.FindViewById(Resource.Id.ControlCenterViewHolder_Balance_Redline);

			main_imageView = (ImageView)itemView.FindViewById(Resource.Id.ControlCenterViewHolder_ImageView);
			main_title = (TextView)itemView.FindViewById(Resource.Id.ControlCenterViewHolder_ProgramName);

			// The view model's event holds a reference to this holder until Destroy removes the
			// subscription.
			vm.ShouldUpdateCurrentProgram += refreshCurrentProgram;
			personalprogram_layout.Click -= new SingleClickListener(Personalprogram_Layout_Click, 1500).OnClick;
			personalprogram_layout.Click += new SingleClickListener(Personalprogram_Layout_Click, 1500).OnClick;
		}

		/// <summary>
		/// Sets up the save/edit bar. For a program that is not personal, the bar's visibility
		/// follows the snapshot's CanCreatePersonalProgram through a bool-to-visibility converter.
		/// For a personal program the binding is removed first, so an earlier binding on this
		/// holder cannot override the forced Visible value. In both cases the bar's enabled state
		/// follows IsControlCenterEnabled.
		/// </summary>
		void ManageBarPersonalProgram(IProgram program)
		{
			LoadBackgroundPersonalProgram(program);

			if (!program.IsPersonalProgram)
			{
				var programSnapshot = vm.ProgramSnapshotManager.GetByProgram(program);
				this.AddBinding(programSnapshot, () => programSnapshot.CanCreatePersonalProgram, personalprogram_layout, () => personalprogram_layout.Visibility, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
					.ConvertSourceToTarget(MvvmConverters.BoolToVisibilityConverter);
			}
			else
			{
				this.DeleteBinding(personalprogram_layout, () => personalprogram_layout.Visibility);
				personalprogram_layout.Visibility = ViewStates.Visible;
			}

			this.AddBinding(vm, () => vm.IsControlCenterEnabled, personalprogram_layout, () => personalprogram_layout.Enabled, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay);

			// Personal programs show their label and other programs show the save text, matching
			// the edit and save drawables chosen in LoadBackgroundPersonalProgram.
			personalprogram_textview.Text = program.IsPersonalProgram
				? vm.LabelPersonalProgram
				: vm.ButtonTextSave;
		}

		/// <summary>
		/// Picks the bar's background and icon from the same flag: edit-style drawables for
		/// personal programs, save-style drawables otherwise.
		/// </summary>
		void LoadBackgroundPersonalProgram(IProgram program)
		{
			personalprogram_layout.SetBackgroundResource(program.IsPersonalProgram
				? Resource.Drawable.ButtonEncerStriped
				: Resource.Drawable.ButtonGreenStriped);
			personal_program_image_view.SetBackgroundResource(program.IsPersonalProgram
				? Resource.Drawable.ControlCenterEditGray
				: Resource.Drawable.ControlCenterSave);
		}

		/// <summary>
		/// Handler for ShouldUpdateCurrentProgram. Only the page initialized with the current
		/// program re-runs Init, which re-reads its sections and bar state; other pages keep their
		/// content.
		/// </summary>
		void refreshCurrentProgram()
		{
			if (Program == vm.CurrentProgram)
			{
				Init(vm.CurrentProgram);
			}
		}

		/// <summary>
		/// Navigation depends on vm.CurrentProgram, not on this page's Program: edit for a personal
		/// program, save otherwise. Nothing happens while the control center is disabled.
		/// </summary>
		void Personalprogram_Layout_Click(object sender, EventArgs e)
		{
			if (vm.IsControlCenterEnabled)
			{
				personalprogram_layout.Click -= new SingleClickListener(Personalprogram_Layout_Click, 1500).OnClick;

				if (vm.CurrentProgram.IsPersonalProgram)
					vm.GoToEditProgram();
				else
					vm.GoToSaveProgram();
			}
		}

		/// <summary>
		/// The guard also lets the call through when sender is this holder, which is how Show
		/// forces volume. A real click passes the button as sender and is ignored unless this page
		/// holds the current program. Like the other five handlers, it selects its own button,
		/// tints its icon Color1 and shows its marker. It then deselects the other five, tints them
		/// Color12 and hides their markers.
		/// </summary>
		public void Volume_Btn_Click(object sender, EventArgs e)
		{
			if (sender != this && Program != vm.CurrentProgram)
				return;
			SelectedButton = ControlCenterControl.Volume;
			volume_btn.Selected = true;
			// SrcAtop paints the color only over the icon's opaque pixels, so the icon keeps its
			// shape.
			volume_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color1, PorterDuff.Mode.SrcAtop));
			volume_redline.Visibility = ViewStates.Visible;

			speechfocus_btn.Selected = false;
			speechfocus_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			speechfocus_redline.Visibility = ViewStates.Gone;

			spatial_btn.Selected = false;
			spatial_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			spatial_redline.Visibility = ViewStates.Gone;

			windandnoise_btn.Selected = false;
			windandnoise_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			windandnoise_redline.Visibility = ViewStates.Gone;

			trendleandbass_btn.Selected = false;
			trendleandbass_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			trendleandbass_redline.Visibility = ViewStates.Gone;

			balance_btn.Selected = false;
			balance_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			balance_redline.Visibility = ViewStates.Gone;

		}

		/// <summary>
		/// Same single-choice update as Volume_Btn_Click, selecting Balance, but with no sender
		/// exception: it acts only on the page showing the current program.
		/// </summary>
		public void Balance_Btn_Click(object sender, EventArgs e)
		{
			if (Program != vm.CurrentProgram)
				return;

			SelectedButton = ControlCenterControl.Balance;
			balance_btn.Selected = true;
			balance_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color1, PorterDuff.Mode.SrcAtop));
			balance_redline.Visibility = ViewStates.Visible;

			speechfocus_btn.Selected = false;
			speechfocus_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			speechfocus_redline.Visibility = ViewStates.Gone;

			spatial_btn.Selected = false;
			spatial_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			spatial_redline.Visibility = ViewStates.Gone;

			windandnoise_btn.Selected = false;
			windandnoise_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			windandnoise_redline.Visibility = ViewStates.Gone;

			trendleandbass_btn.Selected = false;
			trendleandbass_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			trendleandbass_redline.Visibility = ViewStates.Gone;

			volume_btn.Selected = false;
			volume_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			volume_redline.Visibility = ViewStates.Gone;

		}

		/// <summary>
		/// Stores HearingDirection as the selected control; the rest mirrors the other handlers.
		/// </summary>
		public void Speechfocus_Btn_Click(object sender, EventArgs e)
		{
			if (Program != vm.CurrentProgram)
				return;

			SelectedButton = ControlCenterControl.HearingDirection;
			speechfocus_btn.Selected = true;
			speechfocus_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color1, PorterDuff.Mode.SrcAtop));
			speechfocus_redline.Visibility = ViewStates.Visible;

			spatial_btn.Selected = false;
			spatial_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			spatial_redline.Visibility = ViewStates.Gone;

			volume_btn.Selected = false;
			volume_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			volume_redline.Visibility = ViewStates.Gone;

			windandnoise_btn.Selected = false;
			windandnoise_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			windandnoise_redline.Visibility = ViewStates.Gone;


			trendleandbass_btn.Selected = false;
			trendleandbass_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			trendleandbass_redline.Visibility = ViewStates.Gone;


			balance_btn.Selected = false;
			balance_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			balance_redline.Visibility = ViewStates.Gone;

		}

		/// <summary>
		/// Stores Spatial; same guard and pattern as Balance_Btn_Click.
		/// </summary>
		public void Spatial_Btn_Click(object sender, EventArgs e)
		{
			if (Program != vm.CurrentProgram)
				return;

			SelectedButton = ControlCenterControl.Spatial;
			spatial_btn.Selected = true;
			spatial_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color1, PorterDuff.Mode.SrcAtop));
			spatial_redline.Visibility = ViewStates.Visible;

			speechfocus_btn.Selected = false;
			speechfocus_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			speechfocus_redline.Visibility = ViewStates.Gone;

			volume_btn.Selected = false;
			volume_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			volume_redline.Visibility = ViewStates.Gone;

			windandnoise_btn.Selected = false;
			windandnoise_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			windandnoise_redline.Visibility = ViewStates.Gone;


			trendleandbass_btn.Selected = false;
			trendleandbass_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			trendleandbass_redline.Visibility = ViewStates.Gone;

			balance_btn.Selected = false;
			balance_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			balance_redline.Visibility = ViewStates.Gone;

		}

		/// <summary>
		/// Stores Soundproofing, the one control behind the shared wind and noise section.
		/// </summary>
		public void Windandnoise_Btn_Click(object sender, EventArgs e)
		{
			if (Program != vm.CurrentProgram)
				return;

			SelectedButton = ControlCenterControl.Soundproofing;
			windandnoise_btn.Selected = true;
			windandnoise_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color1, PorterDuff.Mode.SrcAtop));
			windandnoise_redline.Visibility = ViewStates.Visible;

			volume_btn.Selected = false;
			volume_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			volume_redline.Visibility = ViewStates.Gone;

			speechfocus_btn.Selected = false;
			speechfocus_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			speechfocus_redline.Visibility = ViewStates.Gone;

			spatial_btn.Selected = false;
			spatial_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			spatial_redline.Visibility = ViewStates.Gone;

			trendleandbass_btn.Selected = false;
			trendleandbass_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			trendleandbass_redline.Visibility = ViewStates.Gone;

			balance_btn.Selected = false;
			balance_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			balance_redline.Visibility = ViewStates.Gone;

		}

		/// <summary>
		/// Stores TrebleAndBass, the control for the bass, middle and treble section.
		/// </summary>
		public void Trendleandbass_Btn_Click(object sender, EventArgs e)
		{
			if (Program != vm.CurrentProgram)
				return;

			SelectedButton = ControlCenterControl.TrebleAndBass;
			trendleandbass_btn.Selected = true;
			trendleandbass_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color1, PorterDuff.Mode.SrcAtop));
			trendleandbass_redline.Visibility = ViewStates.Visible;

			volume_btn.Selected = false;
			volume_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			volume_redline.Visibility = ViewStates.Gone;

			speechfocus_btn.Selected = false;
			speechfocus_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			speechfocus_redline.Visibility = ViewStates.Gone;

			spatial_btn.Selected = false;
			spatial_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			spatial_redline.Visibility = ViewStates.Gone;

			windandnoise_btn.Selected = false;
			windandnoise_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			windandnoise_redline.Visibility = ViewStates.Gone;

			balance_btn.Selected = false;
			balance_img.SetColorFilter(new PorterDuffColorFilter(ControlCenterFragment.Color12, PorterDuff.Mode.SrcAtop));
			balance_redline.Visibility = ViewStates.Gone;

		}

		/// <summary>
		/// Passing this as sender skips the current-program guard, so volume becomes selected
		/// whatever program the page holds.
		/// </summary>
		public void Show()
		{
			Volume_Btn_Click(this, null);
		}

		/// <summary>
		/// Stores the program so the guards and refreshCurrentProgram can compare it with
		/// vm.CurrentProgram. It then refreshes the bar, icon, section visibility, title and
		/// background image.
		/// </summary>
		public void Init(IProgram program)
		{
			Program = program;

			ManageBarPersonalProgram(program);

			var resId = program.GetIconName().GetDrawableResourceId();
			programIcon.SetImageResource(resId);

			// Each section shows only when the program has a configuration for it; Init does not
			// change the volume section's visibility.
			speechfocus_layout.Visibility = program.HasSpeechFocusWithConfiguration() ? ViewStates.Visible : ViewStates.Gone;
			balance_layout.Visibility = program.HasBalanceConfiguration() ? ViewStates.Visible : ViewStates.Gone;
			trendleandbass_layout.Visibility = program.HasBassMiddleTrebleWithConfiguration() ? ViewStates.Visible : ViewStates.Gone;
			// Wind and noise reduction share one section, which shows if either configuration
			// exists.
			windandnoise_layout.Visibility = program.HasWindReductionWithConfiguration() || program.HasNoiseReductionWithConfiguration() ? ViewStates.Visible : ViewStates.Gone;
			spatial_layout.Visibility = program.HasSpatialConfiguration() ? ViewStates.Visible : ViewStates.Gone;

			// Destroy detaches these handlers.
			volume_btn.Click += Volume_Btn_Click;
			balance_btn.Click += Balance_Btn_Click;
			speechfocus_btn.Click += Speechfocus_Btn_Click;
			windandnoise_btn.Click += Windandnoise_Btn_Click;
			spatial_btn.Click += Spatial_Btn_Click;
			trendleandbass_btn.Click += Trendleandbass_Btn_Click;

			main_title.Text = program.GetDisplayName();
			main_imageView.SetDynamicImageSafe(program.GetCellBackgroundImageName(), null);
		}

		/// <summary>
		/// Detaches the button handlers and the view-model subscription, so refreshes from the view
		/// model no longer reach this holder.
		/// </summary>
		public void Destroy()
		{
			volume_btn.Click -= Volume_Btn_Click;
			speechfocus_btn.Click -= Speechfocus_Btn_Click;
			spatial_btn.Click -= Spatial_Btn_Click;
			windandnoise_btn.Click -= Windandnoise_Btn_Click;
			trendleandbass_btn.Click -= Trendleandbass_Btn_Click;
			balance_btn.Click -= Balance_Btn_Click;
			vm.ShouldUpdateCurrentProgram -= refreshCurrentProgram;
		}
	}
}
