using System;

namespace Foundation.Core.ApplicationLayer.Utilities
{
    /// <summary>
    /// Outcome of a request: whether it succeeded, and whether the user has to go to the settings
    /// because the request may not be asked again.
    /// </summary>
    public class CustomEventArgs : EventArgs
    {
        public CustomEventArgs(bool isSuccess, bool openSettings = false)
        {
            IsSuccess = isSuccess;
            OpenSettings = openSettings;
        }

        public bool IsSuccess { get; }

        public bool OpenSettings { get; }
    }
}
