/*
 * Supplies HearingModel instances to the manager system. It keeps its constructor arguments and
 * passes them unchanged to a new HearingModel on each CreateInstance call, reports null
 * dependencies and requests lazy initialization.
 */
using System;
using System.Threading.Tasks;
using Common;
using System.Collections.Generic;

namespace Model
{
    //Connection Factory, give it true for a real device and false for a simulator
    public class HearingModelFactory : IManagerFactory
    {
        /// <summary>
        /// The default of true is always overwritten by the constructor.
        /// </summary>
        private bool runningInDevice = true;
        private bool runningOnDroid;
        private string demoModeConfigurationJSON;
        private GetDemoModeProgramName getDemoModeProgramName;
        private ICreator<HearingInstrumentCheckerBase> hearingInstrumentCheckerFactory;

        public HearingModelFactory(bool runningInDevice, bool runningOnDroid, string demoModeConfigurationJSON,
            GetDemoModeProgramName getDemoModeProgramName, ICreator<HearingInstrumentCheckerBase> hearingInstrumentCheckerFactory)
        {
            this.runningInDevice = runningInDevice;
            this.runningOnDroid = runningOnDroid;
            this.demoModeConfigurationJSON = demoModeConfigurationJSON;
            this.getDemoModeProgramName = getDemoModeProgramName;
            this.hearingInstrumentCheckerFactory = hearingInstrumentCheckerFactory;
        }

        /// <summary>
        /// The model is built synchronously, including its blocking waits for the log and
        /// persistence managers, and only the finished object is wrapped in a completed task.
        /// </summary>
        public Task<IManager> CreateInstance()
        {
            return Task.FromResult((IManager)(new HearingModel(runningInDevice, runningOnDroid, demoModeConfigurationJSON, getDemoModeProgramName, hearingInstrumentCheckerFactory)));
        }

        public List<Type> Dependencies
        {
            get { return null; }
        }

        public ManagerInitializationMode InitializationMode
        {
            get { return ManagerInitializationMode.Lazy; }
        }
    }
}
