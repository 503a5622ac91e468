/*
 * Shows the first onboarding screen: two bound button texts over a looping video read from the
 * app's assets. Playback follows the TextureView's surface, starting a MediaPlayer when the
 * surface texture becomes available and stopping and releasing it when the texture is destroyed.
 * The get-started button chooses the next route based on whether this is the first setup, and
 * learn more opens a video dialog.
 */
using Android.OS;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using System;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class OnboardingSplashFragment : BaseFragment<OnboardingViewModel>, TextureView.ISurfaceTextureListener, MediaPlayer.IOnBufferingUpdateListener, MediaPlayer.IOnCompletionListener, MediaPlayer.IOnPreparedListener, MediaPlayer.IOnVideoSizeChangedListener
    {
        private MediaPlayer mMediaPlayer;
        TextureView videoView;
        private Button onboarding_get_started_btn;
        private TextView onboarding_learn_more;
        protected override int LayoutResource => Resource.Layout.fragment_onboarding_splash;

        public static OnboardingSplashFragment NewInstance()
        {
            return new OnboardingSplashFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Sets the page type before the bindings below read the view model's button texts.
            Vm.Onboarding_PageType = Telriria.ViewModels.Onboarding_PageType.Splash;

            onboarding_get_started_btn = view.FindViewById<Button>(Resource.Id.onboarding_get_started_btn);
            onboarding_learn_more = view.FindViewById<TextView>(Resource.Id.onboarding_learn_more);

            this.AddBinding(() => Vm.ButtonTextString, () => onboarding_get_started_btn.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay)
                .ConvertSourceToTarget(value => HtmlToTextConverter(value));
            this.AddBinding(() => Vm.Button2TextString, () => onboarding_learn_more.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay)
                .ConvertSourceToTarget(value => HtmlToTextConverter(value));

            onboarding_get_started_btn.Click += Onboarding_get_started_btn_Click;

            onboarding_learn_more.Click += Onboarding_Learn_More_Click;
            // OR-ing keeps the flags the text view already has and adds the underline.
            onboarding_learn_more.PaintFlags = onboarding_learn_more.PaintFlags | PaintFlags.UnderlineText;

            videoView = view.FindViewById<TextureView>(Resource.Id.video_view);
            // Nothing plays yet; playback begins once the view calls OnSurfaceTextureAvailable.
            videoView.SurfaceTextureListener = this;
        }

        public override bool OnBackPressed()
        {
            // Back closes the whole activity rather than returning to an earlier screen.
            Activity.Finish();
            return true;

        }

        private void Onboarding_get_started_btn_Click(object sender, EventArgs e)
        {
            // On a first setup the activity is closed after navigating; otherwise the privacy
            // policy opens and this activity stays.
            if (App.LanguageCodeProvider.IsFirstSetup())
            {
                Vm.GoTo("multi_country_home_onboarding");
                Activity.Finish();
            } else
            {
                Vm.GoTo("PrivacyPolicyFromSettings");
            }
        }
        private void Onboarding_Learn_More_Click(object sender, EventArgs e)
        {
            var dialog = new CustomDialogFragmentVideo();
            // Uses the activity's platform FragmentManager, not the support library
            // ChildFragmentManager.
            dialog.Show(Activity.FragmentManager, "alert_on_boarding_learn_more_video");
        }


        /// <summary>
        /// Left empty because Prepare runs synchronously and playback is started right after it in
        /// OnSurfaceTextureAvailable.
        /// </summary>
        public void OnPrepared(MediaPlayer mp)
        {
        }

        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height)
        {

        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {

        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {

        }


        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            // Null when no surface texture has become available yet, or when the player was
            // already released.
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Stop();
                mMediaPlayer.Release();
                mMediaPlayer = null;
            }
            // Returning true tells the TextureView to release the surface texture itself, since no
            // more frames will be drawn into it.
            return true;
        }

        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
        {

        }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface)
        {

        }

        public void OnBufferingUpdate(MediaPlayer mp, int percent)
        {

        }

        public void OnCompletion(MediaPlayer mp)
        {

        }

        public void OnVideoSizeChanged(MediaPlayer mp, int width, int height)
        {

        }
        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            // Wraps the texture in a Surface so the media player can render video frames into the
            // TextureView.
            Surface s = new Surface(surface);

            mMediaPlayer = new MediaPlayer();

            // The overload of SetDataSource that takes an AssetFileDescriptor exists only from
            // Android N, so older versions pass the descriptor, offset and length separately.
            if (Build.VERSION.SdkInt < BuildVersionCodes.N)
            {
                var afd = Resources.Assets.OpenFd("Splash_screen_blank_v01.mp4");
                mMediaPlayer.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
            }
            else
            {
                mMediaPlayer.SetDataSource(Resources.Assets.OpenFd("Splash_screen_blank_v01.mp4"));
            }

         
            mMediaPlayer.SetSurface(s);
            // Synchronous prepare; the listeners are registered only afterwards, so OnPrepared is
            // not called for this prepare.
            mMediaPlayer.Prepare();
            mMediaPlayer.SetOnBufferingUpdateListener(this);
            mMediaPlayer.SetOnCompletionListener(this);
            mMediaPlayer.SetOnPreparedListener(this);
            mMediaPlayer.SetOnVideoSizeChangedListener(this);
            // Looping restarts the video at its end, so it keeps playing until the surface texture
            // is destroyed.
            mMediaPlayer.Looping = true;
            mMediaPlayer.Start();
        }
    }
}
