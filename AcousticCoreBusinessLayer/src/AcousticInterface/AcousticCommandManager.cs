/*
 * Maps a generic command to an acoustic command through CommandFactory and decides which ear side
 * or sides to play it on. It sends the tone bytes to the acoustic adapter, then reads the
 * adapter's play status and passes it, with the original command, to each registered
 * ICommandProcessorCallback. The callback list is resolved from the Autofac container once, in the
 * constructor. When the factory returns null, the command is dropped: nothing is played and no
 * callback runs.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using Acoustic.Core.BusinessLayer.Commands;
using Autofac;
using Foundation.Core.BusinessLayer.AcousticSupport;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;

#endregion

namespace Acoustic.Core.BusinessLayer.AcousticInterface
{
    public class AcousticCommandManager : IAcousticCommandManager
    {
        #region Constructor

        /// <summary>
        /// ResolveContainerObjects runs last, so AutofacContainer.IoCContainer must already be
        /// available when this class is constructed.
        /// </summary>
        public AcousticCommandManager(IAcousticAdapter acousticAdapter, CommandFactory commandFactory,
            IFoundationConfigurationManager foundationConfigManager)
        {
            _acousticAdapter = acousticAdapter;
            _commandFactory = commandFactory;
            _foundationConfigurationManager = foundationConfigManager;
            ResolveContainerObjects();
        }

        #endregion

        #region Member Variables

        private readonly IAcousticAdapter _acousticAdapter;

        private readonly CommandFactory _commandFactory;

        private readonly IFoundationConfigurationManager _foundationConfigurationManager;

        /// <summary>
        /// Stays null when no callback is registered; ExecuteCommand checks for that before
        /// notifying.
        /// </summary>
        private IEnumerable<ICommandProcessorCallback> _commandProcessorCallbacks;
        #endregion


        #region IAcousticManager

        public void ExecuteCommand(ICommand command)
        {
            var acousticCommand = _commandFactory.GetCommand(command);

            if (acousticCommand != null)
            {
                // The paired side decides first. Only when both ears are paired does the command's
                // own HiSide choose the target, and a Left or Right pairing plays on that side
                // whatever the command asks. Any other paired value, or an unmatched command side,
                // plays nothing but still reads the status.
                if (EnumEarSide.Both == _foundationConfigurationManager.PairedHiSide)
                {
                    if (EnumEarSide.Both == command.HiSide)
                    {
                        // Equal left and right addresses mean one transmission reaches both ears,
                        // so the tone is sent once, tagged Left.
                        if (_foundationConfigurationManager.AcousticAddressLeft ==
                            _foundationConfigurationManager.AcousticAddressRight)
                        {
                            ExecuteCommandForEarSide(acousticCommand, EnumEarSide.Left);
                        }
                        else
                        {
                            // Distinct addresses need two plays, right first. The one-second wait
                            // between them blocks the calling thread.
                            ExecuteCommandForEarSide(acousticCommand, EnumEarSide.Right);
                            Task.Delay(1000).Wait();
                            ExecuteCommandForEarSide(acousticCommand, EnumEarSide.Left);
                        }
                    }
                    else if (EnumEarSide.Left == command.HiSide)
                    {
                        ExecuteCommandForEarSide(acousticCommand, EnumEarSide.Left);
                    }
                    else if (command.HiSide == EnumEarSide.Right)
                    {
                        ExecuteCommandForEarSide(acousticCommand, EnumEarSide.Right);
                    }
                }
                else if (EnumEarSide.Left == _foundationConfigurationManager.PairedHiSide)
                {
                    ExecuteCommandForEarSide(acousticCommand, EnumEarSide.Left);
                }
                else if (_foundationConfigurationManager.PairedHiSide == EnumEarSide.Right)
                {
                    ExecuteCommandForEarSide(acousticCommand, EnumEarSide.Right);
                }

                // Status is read once, after every play, so when two plays are made only the
                // adapter's final status is reported.
                var status = _acousticAdapter.GetPlayStatus();

                // A status of None is treated as nothing to report, and callbacks are skipped.
                if (status != CommandProcessingStatus.None)
                {
                    if (_commandProcessorCallbacks != null)
                    {
                        foreach (var callback in _commandProcessorCallbacks)
                        {
                            callback.CommandProcessed(status, command);
                        }
                    }
                }
            }
        }

        private void ExecuteCommandForEarSide(AcousticCommand acousticCommand, EnumEarSide earSide)
        {
            var tempCmd = acousticCommand;

            tempCmd.HiSide = earSide;

            tempCmd.Tone = null; // to solve intermiitent too much data issue

            tempCmd.Tone = acousticCommand.Tone;

            // Only the tone bytes go to the adapter; the ear side set above stays on the command
            // object.
            _acousticAdapter.PlayTone(tempCmd.Tone);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Resolves only when at least one callback is registered, so the field is otherwise left
        /// null; the scope is disposed right after resolving.
        /// </summary>
        private void ResolveContainerObjects()
        {
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                if (scope.IsRegistered<ICommandProcessorCallback>())
                {
                    _commandProcessorCallbacks = scope.Resolve<IEnumerable<ICommandProcessorCallback>>();
                }
            }
        }

        #endregion
    }
}
