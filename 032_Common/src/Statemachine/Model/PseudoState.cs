namespace Common.Statemachine.Model
{
    /// <summary>
    /// A transient <see cref="Vertex{TInstance}"/>: the start of a region (Initial, or a history that
    /// resumes the region's last state), a branch (Junction, Choice) or the end of the instance
    /// (Terminate).
    /// </summary>
    /// <typeparam name="TInstance">The state machine instance type.</typeparam>
    public class PseudoState<TInstance> : Vertex<TInstance>
        where TInstance : IInstance<TInstance>
    {
        public readonly PseudoStateKind Kind;

        /// <summary>
        /// Initializes a new instance of the <see cref="PseudoState{TInstance}"/> class.
        /// </summary>
        /// <param name="name">The name of the pseudo state.</param>
        /// <param name="parent">The <see cref="Region{TInstance}"/> that contains it.</param>
        /// <param name="kind">The kind of pseudo state.</param>
        public PseudoState(string name, Region<TInstance> parent, PseudoStateKind kind = PseudoStateKind.Initial)
            : base(name, parent)
        {
            Kind = kind;
        }

        /// <summary>
        /// True for the kinds a region starts from: Initial and the two histories.
        /// </summary>
        public bool IsInitial
        {
            get { return Kind == PseudoStateKind.Initial || IsHistory; }
        }

        public bool IsHistory
        {
            get { return Kind == PseudoStateKind.ShallowHistory || Kind == PseudoStateKind.DeepHistory; }
        }
    }
}
