/*
 * Base program that keeps HasStreamer in step with the system's streaming source. It subscribes to
 * OnStreamingSourceChanged in its constructor and recomputes the flag from the new source and this
 * program's ProgramType.
 */
using SdkManager;
using SdkManager.Mvvm;


namespace Belmerex.Sdk
{
    public abstract class BaseBelmerexProgram : BaseProgram
    {
        private bool _HasStreamer;

        /// <summary>
        /// Assumes the system is a BelmerexHearingSystem; any other type makes the cast null and
        /// the subscription fails.
        /// </summary>
        internal BaseBelmerexProgram(IHearingSystem system) : base(system)
        {
            var belmerexSystem = system as BelmerexHearingSystem;
            belmerexSystem.OnStreamingSourceChanged += HearingSystem_OnStreamingSourceChanged;
        }

        /// <summary>
        /// SetProperty raises a change notification for bindings when the value changes.
        /// </summary>
        public override bool HasStreamer { get => _HasStreamer; protected set => SetProperty(ref _HasStreamer, value); }

        private void HearingSystem_OnStreamingSourceChanged(StreamingSource source)
        {
            // AudioStreamer and RemoteMicrophone clear the flag for every program.
            // EmbeddedStreamer sets it for programs other than Tv and TSClassic. The two combined
            // sources set it only for TSClassic or Tv respectively. Any other source leaves the
            // flag as it was.
            switch (source)
            {
                case StreamingSource.AudioStreamer:
                case StreamingSource.RemoteMicrophone:
                    HasStreamer = false;
                    break;
                case StreamingSource.EmbeddedStreamer:
                    {
                        var hasormore = ProgramType.In(ProgramType.Tv, ProgramType.TSClassic);
                        HasStreamer = !hasormore;
                        break;
                    }
                case StreamingSource.EmbeddedRemoteMicrophoneAndAudioStreamer:
                    HasStreamer = ProgramType == ProgramType.TSClassic;
                    break;
                case StreamingSource.EmbeddedTvStreamerAndAudioStreamer:
                    HasStreamer = ProgramType == ProgramType.Tv;
                    break;
            }
        }
    }
}
