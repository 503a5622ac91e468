/*
 * Defines the consent contracts: a manager that fetches, gives and persists consent and requests
 * it for a given ConsentState, plus pluggable handlers registered against one or more states.
 * Every handler method takes the IConsentManager as its first argument, so a handler can call back
 * into the manager that invoked it.
 */
namespace Model.Consent
{
    using Common;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IConsentManager: IManager
    {
        IConsentContext ConsentContextInstance { get; set; }

        IConsentHandler GetConsentHandlerForstate(ConsentState state);
        void RegisterConsentHandlerForStates(IConsentHandler handler, IEnumerable<ConsentState> states);

        Task<ConsentInfo> GetLatestConsentAsync();
        Task<ConsentInfo> GetUserConsentAsync();
        Task<ConsentInfo> GetUserConsentStatusAsync();
        Task GiveConsentAsync(ConsentResponse result);
        Task<ConsentResult> PersistUserConsent(ConsentResponse context);

        Task<ConsentResult> RequestConsentAsync(ConsentState state);
        
        void AbortConsentFlow();

        void UpdateNotificationsCount(ConsentResult result);
    }

    public interface IConsentHandler
    {
        Task<ConsentResult> HandleConsentNeededAsync(IConsentManager mgr, ConsentState state);

        Task<ConsentResult> UserConsentRegistered(IConsentManager mgr, ConsentResponse context);

        void AbortConsentFlow(IConsentManager mgr);
    }
}
