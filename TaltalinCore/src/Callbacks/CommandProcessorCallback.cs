/*
 * Implements the command-processor callback with an empty handler, so notifications about
 * processed commands are accepted and ignored.
 */
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;

namespace Taltalin.Core.Callbacks
{
    internal class CommandProcessorCallback : ICommandProcessorCallback
    {
        public void CommandProcessed(CommandProcessingStatus commandProcessingStatus, ICommand command)
        {
            
        }
    }
}
