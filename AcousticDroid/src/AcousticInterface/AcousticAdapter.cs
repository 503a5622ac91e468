using System.Threading;
using Acoustic.Core.BusinessLayer.AcousticInterface;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Android.Media;
using Autofac;
using Foundation.Core.BusinessLayer.CommandProcessor;

namespace Acoustic.Droid.ApplicationLayer.AcousticInterface
{
    /// <summary>
    /// Plays the acoustic tones (16-bit mono samples) through an Android audio track, one tone at
    /// a time.
    /// </summary>
    public class AcousticAdapter : IAcousticAdapter
    {
        private readonly ToneGenerationParameters _toneGenerationParameters;
        private readonly object _lock = new object();
        private AudioTrack _audioTrack;
        private int _frameCount;

        public AcousticAdapter(ToneGenerationParameters toneGenerationParameters)
        {
            _toneGenerationParameters = toneGenerationParameters;
        }

        public void PlayTone(byte[] tone)
        {
            lock (_lock)
            {
                // A tone still playing is let finish, so the tones of two sides do not overlap.
                while (GetPlayStatus() == CommandProcessingStatus.InProcess)
                {
                    Thread.Sleep(10);
                }

                _audioTrack?.Release();
                _frameCount = tone.Length / 2;
                _audioTrack = new AudioTrack(Stream.Music, _toneGenerationParameters.SampleRate, ChannelOut.Mono,
                    Encoding.Pcm16bit, tone.Length, AudioTrackMode.Static);
                _audioTrack.Write(tone, 0, tone.Length);
                _audioTrack.Play();
            }
        }

        /// <summary>
        /// Finished when nothing is playing, so the first command finds the adapter ready.
        /// </summary>
        public CommandProcessingStatus GetPlayStatus()
        {
            var audioTrack = _audioTrack;
            if (audioTrack == null || audioTrack.PlayState != PlayState.Playing ||
                audioTrack.PlaybackHeadPosition >= _frameCount)
            {
                return CommandProcessingStatus.ProcessFinished;
            }

            return CommandProcessingStatus.InProcess;
        }
    }
}

namespace Acoustic.Droid.ApplicationLayer.Bootstrapper
{
    using Acoustic.Droid.ApplicationLayer.AcousticInterface;

    public partial class AcousticBootstrapper
    {
        partial void RegisterAcousticAdapter(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<AcousticAdapter>().As<IAcousticAdapter>().SingleInstance();
        }
    }
}
