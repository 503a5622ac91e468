namespace Common.Statemachine.Model
{
    /// <summary>
    /// The root <see cref="State{TInstance}"/> of a model.
    /// </summary>
    /// <typeparam name="TInstance">The state machine instance type.</typeparam>
    public class StateMachine<TInstance> : State<TInstance>
        where TInstance : IInstance<TInstance>
    {
        /// <summary>
        /// Any change to the model clears it.
        /// </summary>
        public bool Clean { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StateMachine{TInstance}"/> class.
        /// </summary>
        /// <param name="name">The name of the state machine.</param>
        public StateMachine(string name)
            : base(name, null)
        {
        }

        public override StateMachine<TInstance> Root
        {
            get { return this; }
        }
    }
}
