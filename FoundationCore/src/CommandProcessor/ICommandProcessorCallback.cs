using Foundation.Core.BusinessLayer.Commands;

namespace Foundation.Core.BusinessLayer.CommandProcessor
{
    /// <summary>
    /// Told how each processed command ended.
    /// </summary>
    public interface ICommandProcessorCallback
    {
        void CommandProcessed(CommandProcessingStatus commandProcessingStatus, ICommand command);
    }
}
