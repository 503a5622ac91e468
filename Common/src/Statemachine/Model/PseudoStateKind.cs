/*
 * Lists the pseudo-state kinds a state machine model can use.
 */
namespace Common.Statemachine.Model
{
    public enum PseudoStateKind
    {
        Initial,
        DeepHistory,
        ShallowHistory,
        Junction,
        Choice,
        Terminate
    }
}
