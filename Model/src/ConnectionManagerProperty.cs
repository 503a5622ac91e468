/*
 * Declares two parameterless-or-phase callbacks for trusted-bond notifications; the phase callback
 * receives the new ConnectionManagerTrustedBondPhase.
 */
namespace Model
{
    public delegate void TrustedBondRequired();

    public delegate void TrustedBondPhaseChanged(ConnectionManagerTrustedBondPhase trustedBondPhase);
}
