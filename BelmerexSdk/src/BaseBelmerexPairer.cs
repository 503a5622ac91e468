/*
 * Tracks the pairing state of a Belmerex system and notifies listeners when it changes. Subclasses
 * implement Pair and use GetPairingStateForPairingCompleted to advance the state as each side
 * finishes.
 */
using System;
using SdkManager;

namespace Belmerex.Sdk
{
    public abstract class BaseBelmerexPairer : IDevicePairer
    {
        internal BaseBelmerexPairer()
        {
            State = PairingState.Idle;
        }

        protected BelmerexHearingSystem HearingSystem { get; set; }

        public bool IsPairingInProcess => HearingSystem != null && State == PairingState.Pairing;


        private PairingState _State;

        public PairingState State
        {
            get => _State;
            protected set
            {
                // Equal values are ignored, so OnPairingStateChanged fires once per real
                // transition.
                if (_State == value)
                    return;
                _State = value;
                OnPairingStateChanged?.Invoke(State);
            }
        }

        public event Action<PairingState> OnPairingStateChanged;

        public abstract void Pair(IHearingSystem hearingDevice);

        protected PairingState GetPairingStateForPairingCompleted(bool isLeft)
        {
            // Requires HearingSystem to be set. A non-bilateral fitting is Bonded as soon as its
            // one side completes. In a bilateral fitting, the first side to finish records
            // LeftPairingCompleted or RightPairingCompleted, and the other side finishing then
            // gives Bonded. For example, left then right yields LeftPairingCompleted, then Bonded.
            if (HearingSystem.FittingConfiguration != HearingSystemFittingConfiguration.Bilateral)
                return PairingState.Bonded;

            var pairingState = State;
            if (isLeft)
            {
                if (State == PairingState.RightPairingCompleted)
                    pairingState = PairingState.Bonded;
                else
                    pairingState = PairingState.LeftPairingCompleted;
            }
            else
            {
                if (State == PairingState.LeftPairingCompleted)
                    pairingState = PairingState.Bonded;
                else
                    pairingState = PairingState.RightPairingCompleted;
            }
            return pairingState;
        }

        public void AbortPairing()
        {
        }
    }
}
