/*
 * Declares the callback type run for a state machine instance with a message and history flag.
 */
namespace Common.Statemachine.Model
{
    internal delegate void Behavior<TInstance>(object message, TInstance instance, bool history)
        where TInstance : IInstance<TInstance>;
}
