using Foundation.Core.BusinessLayer.Commands;

namespace Foundation.Core.BusinessLayer.CommandProcessor
{
    /// <summary>
    /// Sends a command to the hearing instruments over the path the application mode asks for.
    /// </summary>
    public interface ICommandProcessor
    {
        void Process(ICommand command);
    }
}
