/*
 * Contract for playing tone bytes and for reporting a play status that callers read after playing.
 */
#region

using Foundation.Core.BusinessLayer.CommandProcessor;

#endregion

namespace Acoustic.Core.BusinessLayer.AcousticInterface
{
    public interface IAcousticAdapter
    {
        void PlayTone(byte[] tone);
        CommandProcessingStatus GetPlayStatus();
    }
}
