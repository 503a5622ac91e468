/*
 * Interface for stepping through consent checkbox steps. ConsentSteps maps each
 * ConsentCheckboxInfo to its ConsentStepState, so the key type's equality decides which steps
 * count as the same.
 */
namespace Model
{
    using Consent;
    using System.Collections.Generic;

    public interface IStateIterator
    {
        IDictionary<ConsentCheckboxInfo, ConsentStepState> ConsentSteps { get; }

        ConsentCheckboxInfo PeakNextStep();

        bool MoveNext(ConsentStepState stepState);

        int TotalSteps { get; }

        void SetStepState(ConsentStepState stepState);

        void ResetConsentState();
    }
}
