using System.Collections.Generic;

namespace Common.Statemachine.Model
{
    /// <summary>
    /// A Statemachine instance that defines a generic, base instance.
    /// </summary>
    public abstract class StateMachineInstance<TInstance> : IInstance<TInstance> 
        where TInstance : IInstance<TInstance>
    {
        /// <summary>
        /// Holds one current state per region for this instance; a region with no entry has no
        /// current state yet.
        /// </summary>
        private Dictionary<Region<TInstance>, State<TInstance>> current = new Dictionary<Region<TInstance>, State<TInstance>>();
        private bool terminated;

        /// <summary>
        /// Returns whether the instance has been terminated.
        /// </summary>
        public bool IsTerminated
        {
            get
            {
                return terminated;
            }
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public void Terminate()
        {
            // One-way: nothing in this class clears the flag again.
            terminated = true;
        }

        /// <summary>
        /// Sets the current state within the instance.
        /// </summary>
        public void SetCurrent(Region<TInstance> region, State<TInstance> state)
        {
            // Overwrites any earlier state for the region; a null state is stored as given.
            current [region] = state;
        }

        /// <summary>
        /// Gets the current state within the instance.
        /// </summary>
        public State<TInstance> GetCurrent(Region<TInstance> region)
        {
            // Returns null for a region never set. A null region throws from the dictionary
            // lookup.
            State<TInstance> state = null;
            current.TryGetValue(region, out state);
            return state;
        }
    }

    /// <summary>
    /// Statemachine instance that created by a Statemachine based solely on its name.
    /// </summary>
    public sealed class StateMachineInstance : StateMachineInstance<StateMachineInstance>
    {
        /// <summary>
        /// The name of the state machine.
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateMachineInstance"/> class.
        /// </summary>
        /// <param name="name">The name of the state machine.</param>
        public StateMachineInstance(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Returns the name of the state machine.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
