// Stand-in for Android.Media (Mono.Android): MediaPlayer with Android's state rules (a data source
// before Prepare, Prepare before Start, nothing after Release) playing the app's asset files without
// decoding them: a playback that does not loop completes at once after Start, on the main looper.
using System;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        enum PlayerState { Idle, Initialized, Prepared, Started, Stopped, Released }

        PlayerState state;
        IOnCompletionListener completion;

        public MediaPlayer() { }

        public bool Looping { get; set; }
        public bool IsPlaying => state == PlayerState.Started;

        /// <summary>The asset file being played.</summary>
        public string DataSource { get; private set; }

        public void SetDataSource(Android.Content.Res.AssetFileDescriptor afd) => SetSource(afd.Path);

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => SetSource(fd.Path);

        void SetSource(string path)
        {
            Expect(PlayerState.Idle, "setDataSource");
            DataSource = path;
            state = PlayerState.Initialized;
        }

        public void SetSurface(Android.Views.Surface surface) { }
        public void SetDisplay(Android.Views.ISurfaceHolder sh) { }

        public void Prepare()
        {
            if (state != PlayerState.Initialized && state != PlayerState.Stopped)
                throw new Java.Lang.IllegalStateException("prepare called in state " + state);
            state = PlayerState.Prepared;
        }

        public void Start()
        {
            if (state != PlayerState.Prepared && state != PlayerState.Started)
                throw new Java.Lang.IllegalStateException("start called in state " + state);
            state = PlayerState.Started;
            if (!Looping)
                new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
                {
                    if (state == PlayerState.Started && !Looping)
                    {
                        state = PlayerState.Prepared;
                        completion?.OnCompletion(this);
                    }
                });
        }

        public void Stop()
        {
            if (state == PlayerState.Idle || state == PlayerState.Initialized || state == PlayerState.Released)
                throw new Java.Lang.IllegalStateException("stop called in state " + state);
            state = PlayerState.Stopped;
        }

        public void Release() => state = PlayerState.Released;

        void Expect(PlayerState expected, string call)
        {
            if (state != expected)
                throw new Java.Lang.IllegalStateException(call + " called in state " + state);
        }

        public void SetOnPreparedListener(IOnPreparedListener listener) { }
        public void SetOnCompletionListener(IOnCompletionListener listener) => completion = listener;
        public void SetOnBufferingUpdateListener(IOnBufferingUpdateListener listener) { }
        public void SetOnVideoSizeChangedListener(IOnVideoSizeChangedListener listener) { }

        public interface IOnPreparedListener : Android.Runtime.IJavaObject
        {
            void OnPrepared(MediaPlayer mp);
        }

        public interface IOnCompletionListener : Android.Runtime.IJavaObject
        {
            void OnCompletion(MediaPlayer mp);
        }

        public interface IOnBufferingUpdateListener : Android.Runtime.IJavaObject
        {
            void OnBufferingUpdate(MediaPlayer mp, int percent);
        }

        public interface IOnVideoSizeChangedListener : Android.Runtime.IJavaObject
        {
            void OnVideoSizeChanged(MediaPlayer mp, int width, int height);
        }
    }
}
