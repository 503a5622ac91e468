/*
 * Plays one YouTube video. GetIntent packs a video id and a preview image URL, and OnCreate passes
 * both to YoutubePlayerViewModel. OnCreate also starts player initialization with the region's API
 * key while a preview image and spinner are shown. When initialization succeeds, this activity
 * becomes the player's fullscreen and state listener and, unless the player was restored, loads
 * the video. OnVideoStarted swaps the preview for the player, errors show a single close dialog,
 * and the activity finishes when the video ends.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.Providers;
using Telriria.ViewModels;
using LogTracker;
using Xamarin.Essentials;
using YouTube.Player;

namespace Telriria.Droid.Activities
{
	/// <summary>
	/// Only orientation and screen size changes are handled in place, so rotating keeps the player alive and
	/// OnConfigurationChanged toggles full screen instead of recreating the activity.
	/// </summary>
	[Activity(Label = "YoutubeActivity", ScreenOrientation = ScreenOrientation.FullSensor, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class YoutubeActivity : YouTubeBaseActivity, IYouTubePlayerOnInitializedListener, IYouTubePlayerOnFullscreenListener, IYouTubePlayerPlayerStateChangeListener
	{

		/// <summary>
		/// This is read from the region parameters on each access and used once, when OnCreate
		/// initializes the player.
		/// </summary>
		public string YoutubeApiKey => CrossRegionParametersProvider.Params.GoogleApis.Android.YoutubeApiKey;

		/// <summary>
		/// The field is null until OnInitializationSuccess runs, which is why
		/// OnConfigurationChanged checks it before toggling full screen.
		/// </summary>
		private IYouTubePlayer YouTubePlayer;

		public YoutubePlayerViewModel Vm { get; } = new YoutubePlayerViewModel();
		private bool IsFullscreen;

		private ImageView PreviewImage;
		private ProgressBar ProgressBar;
		private YouTubePlayerView YouTubePlayerView;

		private static readonly string KEY_YOUTUBE_VIDEO_ID = "KEY_YOUTUBE_VIDEO_ID";
		private static readonly string KEY_YOUTUBE_PREVIEW_URL = "KEY_YOUTUBE_PREVIEW_URL";

		public static Intent GetIntent(Context context, string youtubeUri, string previewUrl)
		{
			var intent = new Intent(context, typeof(YoutubeActivity));
			var extras = new Bundle();
			extras.PutString(KEY_YOUTUBE_VIDEO_ID, youtubeUri);
			extras.PutString(KEY_YOUTUBE_PREVIEW_URL, previewUrl);
			intent.PutExtras(extras);

			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Xamarin.Essentials needs Init with this activity before its APIs or the permission
			// forwarding below can work.
			Xamarin.Essentials.Platform.Init(this, savedInstanceState);

			SetContentView(Resource.Layout.activity_youtube_player);

			var youtubeVideoId = Intent.GetStringExtra(KEY_YOUTUBE_VIDEO_ID);
			var youtubePreviewUrl = Intent.GetStringExtra(KEY_YOUTUBE_PREVIEW_URL);

			Vm.Init(youtubeVideoId, youtubePreviewUrl);

			YouTubePlayerView = FindViewById<YouTubePlayerView>(Resource.Id.youtube_player);

			YouTubePlayerView.Initialize(YoutubeApiKey, this);
			// The player view stays invisible until OnVideoStarted, so the preview image and
			// progress bar cover the loading period.
			YouTubePlayerView.Visibility = ViewStates.Invisible;

			PreviewImage = FindViewById<ImageView>(Resource.Id.iv_preview_image);
			PicassoHolder.Picasso.Load(Vm.PreviewUrl).CenterInside().Fit().Into(PreviewImage);
			PreviewImage.Visibility = ViewStates.Visible;

			ProgressBar = FindViewById<ProgressBar>(Resource.Id.pb_preview_progress);
			ProgressBar.Visibility = ViewStates.Visible;
		}

		public void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult result)
		{
			this.Log("Youtube: Initialization fail");

			ShowError();
		}

		/// <summary>
		/// A restored player already holds its video, so only a fresh player is told to load
		/// Vm.YoutubeUri.
		/// </summary>
		public void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer youTubePlayer, bool wasRestored)
		{
			this.YouTubePlayer = youTubePlayer;
			YouTubePlayer.SetOnFullscreenListener(this);
			youTubePlayer.SetPlayerStateChangeListener(this);

			if (!wasRestored)
			{
				var youtubeVideoId = Vm.YoutubeUri;
				YouTubePlayer.LoadVideo(youtubeVideoId);
			}
		}

		public void OnFullscreen(bool isFullscreen)
		{
			IsFullscreen = isFullscreen;
		}

		/// <summary>
		/// Landscape turns full screen on and portrait turns it off. Nothing happens before the
		/// player exists or for any other orientation.
		/// </summary>
		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);

			if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape && YouTubePlayer != null)
			{
				YouTubePlayer.SetFullscreen(true);
			}

			if (newConfig.Orientation == Android.Content.Res.Orientation.Portrait && YouTubePlayer != null)
			{
				YouTubePlayer.SetFullscreen(false);
			}
		}

		private AlertDialog ErrorAlert;
		/// <summary>
		/// Both initialization failure and playback errors call this. The ErrorAlert check means
		/// the dialog appears at most once per activity instance, and the lock stops two callers
		/// from building it together. The close button runs OnBackPressed.
		/// </summary>
		private void ShowError()
		{
			lock (this)
			{
				if(ErrorAlert != null)
					return;
				ErrorAlert = new AlertDialog.Builder(this)
								.SetTitle(Vm.AlertErrorTitleText)
								.SetMessage(Vm.AlertErrorMessageText)
								.SetPositiveButton(Vm.AlertCloseButtonText, (sender, e) => OnBackPressed()).Show();
			}

		}
		public void OnAdStarted()
		{
			this.Log();
		}

		public void OnError(YouTubePlayerErrorReason error)
		{
			this.Log();

			ShowError();
		}

		public void OnLoaded(string p0)
		{
			this.Log();
		}

		public void OnLoading()
		{
			this.Log();
		}

		/// <summary>
		/// The activity closes itself as soon as playback ends.
		/// </summary>
		public void OnVideoEnded()
		{
			this.Log();

			Finish();
		}

		/// <summary>
		/// Hides the preview and spinner and reveals the player only once playback has actually
		/// begun.
		/// </summary>
		public void OnVideoStarted()
		{
			this.Log();

			if (PreviewImage != null)
				PreviewImage.Visibility = ViewStates.Gone;
			if (ProgressBar != null)
				ProgressBar.Visibility = ViewStates.Gone;
			if (YouTubePlayerView != null)
				YouTubePlayerView.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Results go to Xamarin.Essentials first, so any permission request it made can complete,
		/// and then to the base activity.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}
	}
}
