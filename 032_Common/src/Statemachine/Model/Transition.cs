using System;

namespace Common.Statemachine.Model
{
    /// <summary>
    /// A directed relation from a source to a target <see cref="Vertex{TInstance}"/>. A transition
    /// without a target is internal: it runs its effect without leaving the source.
    /// </summary>
    /// <typeparam name="TInstance">The state machine instance type.</typeparam>
    public class Transition<TInstance>
        where TInstance : IInstance<TInstance>
    {
        public readonly Vertex<TInstance> Source;

        public readonly Vertex<TInstance> Target;

        public readonly TransitionKind Kind;

        /// <summary>
        /// Without a When, the transition is taken for any message.
        /// </summary>
        internal Func<object, TInstance, bool> Guard = (message, instance) => true;

        internal Behavior<TInstance> EffectBehavior;

        internal Transition(Vertex<TInstance> source, Vertex<TInstance> target, TransitionKind kind)
        {
            Source = source;
            Target = target;
            Kind = target == null ? TransitionKind.Internal : kind;
            Source.Outgoing.Add(this);
            if (Target != null)
                Target.Incoming.Add(this);
            Source.Root.Clean = false;
        }

        /// <summary>
        /// Takes the transition only for messages of type TMessage that pass the guard.
        /// </summary>
        public Transition<TInstance> When<TMessage>(Func<TMessage, TInstance, bool> guard)
        {
            Guard = (message, instance) => message is TMessage && guard((TMessage)message, instance);
            return this;
        }

        /// <summary>
        /// Adds a behavior run as the transition is taken, between leaving the source and entering
        /// the target.
        /// </summary>
        public Transition<TInstance> Effect(Action<TInstance> action)
        {
            EffectBehavior += (message, instance, history) => action(instance);
            return this;
        }

        /// <summary>
        /// Removes the transition from its source and target.
        /// </summary>
        public void Remove()
        {
            Source.Outgoing.Remove(this);
            if (Target != null)
                Target.Incoming.Remove(this);
            Source.Root.Clean = false;
        }
    }
}
