/*
 * Exposes a stepwise consent flow: the current and previous checkbox steps, the iterator that
 * walks them, and a Change event carrying the new IConsentState.
 */
namespace Model
{
    using Model.Consent;
    using System;

    public interface IConsentContext
    {
        event EventHandler<IConsentState> Change;

        void SubmitStatusForCurrentStep(ConsentStepState state);

        ConsentInfo ConsentInfo { get; }

        IConsentState ConsentState { get; }

        ConsentCheckboxInfo CurrentStep { get; }

        ConsentCheckboxInfo PreviousStep { get; }

        IStateIterator Iterator { get; }
    }
}
