// Stand-in for Android.Media (Mono.Android): MediaPlayer with Android's state rules (a data source
// before Prepare, Prepare before Start, nothing after Release) playing the app's asset files without
// decoding them: a playback that does not loop completes at once after Start, on the main looper.
// AudioTrack plays 16-bit mono PCM in real time: from Play its head position follows the clock at
// the track's sample rate up to the frames written, and its samples reach the host's AudioOutput.
using System;
using System.Diagnostics;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        enum PlayerState { Idle, Initialized, Prepared, Started, Stopped, Released }

        PlayerState state;
        IOnCompletionListener completion;

        public MediaPlayer() { }

        public bool Looping { get; set; }

        /// <summary>The asset file being played.</summary>
        public string DataSource { get; private set; }

        public void SetDataSource(Android.Content.Res.AssetFileDescriptor afd) => SetSource(afd.Path);

        /// <summary>
        /// Offset and length are ignored, so the whole file is the source; Android plays only that
        /// range of the descriptor.
        /// </summary>
        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => SetSource(fd.Path);

        void SetSource(string path)
        {
            Expect(PlayerState.Idle, "setDataSource");
            DataSource = path;
            state = PlayerState.Initialized;
        }

        /// <summary>
        /// Ignored here, while Android sends video to the given surface or holder.
        /// </summary>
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
            // A non-looping playback completes at once: right after Start, completion is posted to
            // the main looper and puts the player back in Prepared. Android completes at the
            // media's end and enters a PlaybackCompleted state.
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

    public enum Stream { Music = 3 }

    public enum ChannelOut { Mono = 4 }

    public enum Encoding { Pcm16bit = 2 }

    public enum AudioTrackMode { Static = 0 }

    public enum PlayState { Stopped = 1, Playing = 3 }

    public class AudioTrack : Java.Lang.Object
    {
        readonly int sampleRate;
        readonly byte[] buffer;
        readonly Stopwatch clock = new Stopwatch();
        int written;
        bool released;

        /// <summary>
        /// Only the rate and the buffer size are used, and samples are taken as 16-bit mono
        /// whatever the channel and encoding arguments say; Android's AudioTrack honors each
        /// argument.
        /// </summary>
        public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat,
            int bufferSizeInBytes, AudioTrackMode mode)
        {
            sampleRate = sampleRateInHz;
            buffer = new byte[bufferSizeInBytes];
        }

        public PlayState PlayState => clock.IsRunning ? PlayState.Playing : PlayState.Stopped;

        /// <summary>Frames played since Play, two bytes each.</summary>
        public int PlaybackHeadPosition =>
            (int)Math.Min(written / 2, clock.Elapsed.TotalSeconds * sampleRate);

        /// <summary>Copies the data into the static buffer; returns the bytes written.</summary>
        public int Write(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            if (released)
                throw new Java.Lang.IllegalStateException("write called on a released AudioTrack");
            int count = Math.Min(sizeInBytes, buffer.Length - written);
            Array.Copy(audioData, offsetInBytes, buffer, written, count);
            written += count;
            return count;
        }

        public void Play()
        {
            if (released || written == 0)
                throw new Java.Lang.IllegalStateException("play called on an uninitialized AudioTrack");
            Android.Host.AudioOutput.Add(sampleRate, buffer[..written]);
            clock.Restart();
        }

        public void Release()
        {
            released = true;
            clock.Stop();
        }
    }
}
