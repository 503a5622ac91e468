using System;
using System.Collections.Generic;
using System.Linq;
using Common.Tracking;

namespace Common.ErrorHandling
{
    /// <summary>
    ///     This class is responsible for all type of error/warning/info/message logging. Never throw an exception
    /// </summary>
    public class LogManager : IManager
    {
        /// <summary>
        /// Never null, because the constructor substitutes a presenter that does nothing.
        /// </summary>
        private readonly IMessagePresenter defaultPresenter;

        private bool verbose;

        /// <summary>
        ///     Creates a new LogManager. No Tracker is used by default
        /// </summary>
        public LogManager(IMessagePresenter defaultPresenter)
        {
            // A null presenter is replaced with the no-op EmptyPresenter, so presenting always has
            // a target.
            this.defaultPresenter = defaultPresenter ?? EmptyPresenter.Instance;
        }

        /// <summary>
        ///     Shows and Logs a message with the specified level from the specified context and parameters together with the
        ///     exception. If source is unknown, set it to General
        ///     Remark : No tracking is done in this class
        /// </summary>
        /// <param name="level">Only Warn, Error and Fatal are applicable for this method, the rest are treated as Warn</param>
        public void PresentException(Exception ex, MessageLevel level, LogSource source, string title = null,
            string message = null, IEnumerable<IResponseOption> responseOptions = null, IMessagePresenter presenter = null)
        {
            MessageLevel verifiedLevel = level;
            // Trace, Debug and Info are raised to Warn, since this method only handles Warn, Error
            // and Fatal.
            if (level != MessageLevel.Warn && level != MessageLevel.Error && level != MessageLevel.Fatal)
            {
                verifiedLevel = MessageLevel.Warn;
            }
            //Logger cannot have exceptions inside exception thrown by the logger itself!!!
            try
            {
                // Default title is Error, default message is the exception text, and the default
                // response is a single OK button.
                PresentMessage(verifiedLevel, source, title ?? "Error", message ?? ex.Message,
                    responseOptions ?? new[] {ResponseOptions.CreateOKResponseOption()}, presenter);
            }
            catch (Exception e)
            {
                LogError(e, MessageLevel.Warn, LogSource.LogManager,
                    "Error presenting error message");
            }
            // The original exception is logged even when presenting it failed.
            LogError(ex, verifiedLevel, source, title);
        }

        public void PresentMessage(MessageLevel level, LogSource source, string title, string message,
            IEnumerable<IResponseOption> responseOptions, IMessagePresenter presenter)
        {           
            (presenter ?? defaultPresenter).PresentMessage(level, title, message, responseOptions);
            // The message is logged after presenting. If the presenter throws, the message is not
            // logged.
            LogMessage(level, source, title, message);
        }

        /// <summary>
        /// Body is empty, so nothing is recorded.
        /// </summary>
        public void LogError(Exception ex, MessageLevel level, LogSource source, string title)
        {
        }

        public void LogMessage(MessageLevel level, LogSource source, string title, string message)
        {
        }

        public void OnManagerSystemShutdown()
        {
        }

        public void OnManagerSystemReady()
        {
        }

        /// <summary>
        /// Null-object presenter, created once and lazily, that ignores every message.
        /// </summary>
        private class EmptyPresenter : IMessagePresenter
        {
            private static readonly Lazy<EmptyPresenter> lazyInstance =
                new Lazy<EmptyPresenter>(() => new EmptyPresenter());

            private EmptyPresenter()
            {
            }

            public static IMessagePresenter Instance
            {
                get { return lazyInstance.Value; }
            }

            public void PresentMessage(MessageLevel level, string title, string message,
                IEnumerable<IResponseOption> responseOptions)
            {
            }
        }
    }
}
