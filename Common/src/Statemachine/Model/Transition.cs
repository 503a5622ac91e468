namespace Common.Statemachine.Model
{
    /// <summary>
    /// A directed relation from a source to a target <see cref="Vertex{TInstance}"/>. A transition
    /// without a target is internal: it does not leave the source.
    /// </summary>
    /// <typeparam name="TInstance">The state machine instance type.</typeparam>
    public class Transition<TInstance>
        where TInstance : IInstance<TInstance>
    {
        public readonly Vertex<TInstance> Source;

        public readonly Vertex<TInstance> Target;

        public readonly TransitionKind Kind;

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
