/*
 * Gives a read-only view of the consent answers held by an IConsentContext, working out summary
 * flags and a text encoding on every read instead of storing them. Required checkboxes decide
 * IsServicesGivenByUser, and optional ones decide IsAnalyticGivenByUser and OptionalConsent, all
 * from the same ConsentSteps dictionary. ConsentResult and HasRetriedErrorOnce are the only values
 * kept on the object itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model.Consent;

namespace Model
{
    public class ConsentResponse
    {
        #region Private Variable

        private readonly IConsentContext _consentContext;

        #endregion

        #region Properties
        public string ConsentId
        {
            get
            {
                return _consentContext.ConsentInfo.ConsentId;
            }
        }
        
        public bool IsServicesGivenByUser
        {
            get
            {
                // True only when every required step is Accepted; with no required steps, All
                // returns true.
                return _consentContext.Iterator.ConsentSteps.Where(cb => cb.Key.IsRequired)
                    .All(cb => cb.Value == ConsentStepState.Accepted);
            }
        }
        
        public bool IsAnalyticGivenByUser
        {
            get
            {
                // Uses the same rule for optional steps, so an empty set of optional steps also
                // counts as given.
                return
                    _consentContext.Iterator.ConsentSteps.Where(cb => cb.Key.IsRequired == false)
                        .All(cb => cb.Value == ConsentStepState.Accepted);
            }
        }

        public IDictionary<ConsentCheckboxInfo, ConsentStepState> DetailedConsentAnswer
        {
            get
            {
                return _consentContext.Iterator.ConsentSteps;
            }
        }

        public Consent.ConsentResult ConsentResult { get; set; }

        public bool HasRetriedErrorOnce { get; set; }

        public string OptionalConsent
        {
            get { return OptionalConsentBuilder(); }
        }

        #endregion

        #region Constructor

        public ConsentResponse(IConsentContext consentContext)
        {
            _consentContext = consentContext;
        }
        #endregion

        #region Private Methods

        private string OptionalConsentBuilder()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<ConsentCheckboxInfo, ConsentStepState> cb in DetailedConsentAnswer)
            {
                if (cb.Key.IsRequired == false)
                {
                    // Any state other than Accepted, not only Declined, ends up written as False.
                    var answer = false;
                    if (cb.Value == ConsentStepState.Accepted)
                    {
                        answer = true;
                    }
                    else if (cb.Value == ConsentStepState.Declined)
                    {
                        answer = false;
                    }
                    // Each optional step appends "Id=True," or "Id=False,"; for example, id 3
                    // accepted and id 7 declined give "3=True,7=False," before the trim below.
                    sb.Append(string.Format("{0}={1},", cb.Key.Id, answer));
                }
            }
            if (sb.Length > 0)
            {
                // Drops the trailing comma; with no optional steps the string stays empty.
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }
        #endregion
    }
}
