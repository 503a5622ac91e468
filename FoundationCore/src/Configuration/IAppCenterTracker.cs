using System;

namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// Reports errors to the crash-reporting service; true when the event was sent.
    /// </summary>
    public interface IAppCenterTracker
    {
        bool TrackEvents(Exception exception);
    }
}
