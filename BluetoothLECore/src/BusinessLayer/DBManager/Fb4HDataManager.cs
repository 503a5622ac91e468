/*
 * Routes saves, lookups and deletes of calculation details, summaries and voice activity weeks to
 * one of two repositories. The repository is chosen on each call from the configured app mode:
 * Demo sends the call to the demo repository, and any other mode sends it to the regular one.
 * Results come back unchanged. CheckFb4HDaysCount is the one exception and always goes to the
 * regular repository. No state is kept apart from the three injected dependencies, so a change of
 * mode takes effect on the next call.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.DataAccessLayer;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;

namespace BluetoothLE.Core.BusinessLayer.DBManager
{
    public class Fb4HDataManager : IFb4HDataManager
    {
        /// <summary>
        /// AppMode is read on every call rather than once at construction, so the target repository
        /// follows the mode that is current when each method runs.
        /// </summary>
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly Fb4HDataDemoRepository _fb4HDataDemoRepository;
        private readonly IFb4HDataRepository _fb4HDataRepository;

        public Fb4HDataManager(IFoundationConfigurationManager configurationManager,
            IFb4HDataRepository fb4HDataRepository, Fb4HDataDemoRepository fb4HDataDemoRepository)
        {
            _configurationManager = configurationManager;
            _fb4HDataRepository = fb4HDataRepository;
            _fb4HDataDemoRepository = fb4HDataDemoRepository;
        }

        public int SaveFb4HCalculationDetails(Fb4HCalculationDetails fb4HCalculationDetails)
        {
            // Both save methods pass false as the second argument to whichever repository is
            // chosen, and they return that repository's int unchanged.
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.SaveFb4HCalculationDetails(fb4HCalculationDetails, false);

            return _fb4HDataRepository.SaveFb4HCalculationDetails(fb4HCalculationDetails, false);
        }

        public int SaveFb4HSummary(Fb4HSummary fb4HSummary)
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.SaveFb4HSummary(fb4HSummary, false);

            return _fb4HDataRepository.SaveFb4HSummary(fb4HSummary, false);
        }

        /// <summary>
        /// The date string is passed on as given; its expected format and the result when nothing
        /// matches are decided by the repository.
        /// </summary>
        public Fb4HCalculationDetails GetFb4HCalculationDetails(string date)
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.GetFb4HCalculationDetails(date);

            return _fb4HDataRepository.GetFb4HCalculationDetails(date);
        }

        public Fb4HSummary GetFb4HSummary(string date)
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.GetFb4HSummary(date);

            return _fb4HDataRepository.GetFb4HSummary(date);
        }

        public IList<Fb4HSummary> GetAllFb4HSummary()
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.GetAllFb4HSummary();

            return _fb4HDataRepository.GetAllFb4HSummary();
        }

        public int DeleteAllFb4HCalculationDetails()
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.DeleteAllFb4HCalculationDetails();

            return _fb4HDataRepository.DeleteAllFb4HCalculationDetails();
        }

        public int DeleteAllFb4HSummary()
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.DeleteAllFb4HSummary();

            return _fb4HDataRepository.DeleteAllFb4HSummary();
        }

        /// <summary>
        /// This method has no AppMode check, so even in Demo mode it runs against the regular
        /// repository.
        /// </summary>
        public void CheckFb4HDaysCount()
        {
            _fb4HDataRepository.CheckFb4HDaysCount();
        }

        public IList<VoiceActivityWeek> GetVoiceActivityWeeks()
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
                return _fb4HDataDemoRepository.GetVoiceActivityWeeks();

            return _fb4HDataRepository.GetVoiceActivityWeeks();
        }
    }
}
