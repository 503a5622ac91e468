// Stand-in for the YouTube Android Player API binding (YouTube.Player). No video plays here: the
// player view initializes on the main looper, and the player keeps the video it was given and its
// full-screen state, telling its listeners as the real player does.
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace YouTube.Player
{
    /// <summary>The activity a player view lives in.</summary>
    [Register("com/google/android/youtube/player/YouTubeBaseActivity")]
    public class YouTubeBaseActivity : Activity
    {
    }

    public interface IYouTubePlayerProvider : IJavaObject
    {
        void Initialize(string developerKey, IYouTubePlayerOnInitializedListener listener);
    }

    public interface IYouTubePlayerOnInitializedListener : IJavaObject
    {
        void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult result);
        void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored);
    }

    public interface IYouTubePlayerOnFullscreenListener : IJavaObject
    {
        void OnFullscreen(bool isFullscreen);
    }

    public interface IYouTubePlayerPlayerStateChangeListener : IJavaObject
    {
        void OnAdStarted();
        void OnError(YouTubePlayerErrorReason reason);
        void OnLoaded(string videoId);
        void OnLoading();
        void OnVideoEnded();
        void OnVideoStarted();
    }

    public interface IYouTubePlayer : IJavaObject
    {
        void LoadVideo(string videoId);
        void SetFullscreen(bool fullscreen);
        void SetOnFullscreenListener(IYouTubePlayerOnFullscreenListener listener);
        void SetPlayerStateChangeListener(IYouTubePlayerPlayerStateChangeListener listener);
    }

    /// <summary>Why initialization failed.</summary>
    public sealed class YouTubeInitializationResult : Java.Lang.Object
    {
        YouTubeInitializationResult() { }
    }

    /// <summary>Why playback failed.</summary>
    public sealed class YouTubePlayerErrorReason : Java.Lang.Object
    {
        YouTubePlayerErrorReason() { }
    }

    /// <summary>The view a player shows in; Initialize hands its player to the listener.</summary>
    [Register("com/google/android/youtube/player/YouTubePlayerView")]
    public class YouTubePlayerView : ViewGroup, IYouTubePlayerProvider
    {
        public YouTubePlayerView(Context context) : base(context) { }
        public YouTubePlayerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void Initialize(string developerKey, IYouTubePlayerOnInitializedListener listener)
        {
            // As on Android, the player arrives after Initialize returns.
            Post(() => listener.OnInitializationSuccess(this, new Player(), false));
        }

        sealed class Player : Java.Lang.Object, IYouTubePlayer
        {
            IYouTubePlayerOnFullscreenListener fullscreenListener;
            IYouTubePlayerPlayerStateChangeListener stateListener;
            bool fullscreen;

            public void LoadVideo(string videoId)
            {
                // LoadVideo loads the video and starts playing it.
                stateListener?.OnLoading();
                stateListener?.OnLoaded(videoId);
                stateListener?.OnVideoStarted();
            }

            public void SetFullscreen(bool fullscreen)
            {
                if (this.fullscreen == fullscreen)
                    return;
                this.fullscreen = fullscreen;
                fullscreenListener?.OnFullscreen(fullscreen);
            }

            public void SetOnFullscreenListener(IYouTubePlayerOnFullscreenListener listener) => fullscreenListener = listener;

            public void SetPlayerStateChangeListener(IYouTubePlayerPlayerStateChangeListener listener) => stateListener = listener;
        }
    }
}
