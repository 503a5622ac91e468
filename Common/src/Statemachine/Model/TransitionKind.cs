/*
 * Classifies state machine transitions as internal, local or external.
 */
namespace Common.Statemachine.Model
{
    public enum TransitionKind
    {
        Internal,
        Local,
        External
    }
}
