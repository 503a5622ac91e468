/*
 * Shows a titled message at a given level, together with the choices offered to the user.
 */
using System.Collections.Generic;

namespace Common.ErrorHandling
{
    public interface IMessagePresenter
    {
        void PresentMessage(MessageLevel level, string title, string message,
            IEnumerable<IResponseOption> responseOptions);
    }
}
