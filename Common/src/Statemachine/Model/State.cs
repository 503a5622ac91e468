using System.Collections.Generic;
using System.Linq;

namespace Common.Statemachine.Model
{
    /// <summary>
    /// A <see cref="Vertex{TInstance}"/> an instance can be in; it may hold child regions.
    /// </summary>
    /// <typeparam name="TInstance">The state machine instance type.</typeparam>
    public class State<TInstance> : Vertex<TInstance>
        where TInstance : IInstance<TInstance>
    {
        /// <summary>
        /// The child regions, in the order they were created.
        /// </summary>
        public readonly ICollection<Region<TInstance>> Regions = new List<Region<TInstance>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="State{TInstance}"/> class.
        /// </summary>
        /// <param name="name">The name of the state.</param>
        /// <param name="parent">The <see cref="Region{TInstance}"/> that contains the state.</param>
        public State(string name, Region<TInstance> parent)
            : base(name, parent)
        {
        }

        /// <summary>
        /// Removes the state with its regions and their children.
        /// </summary>
        public override void Remove()
        {
            foreach (var region in Regions.ToList())
                region.Remove();
            base.Remove();
        }

        public override void Accept(Visitor<TInstance> visitor)
        {
            visitor.VisitState(this);
        }

        public override void Accept<TArg>(Visitor<TInstance, TArg> visitor, TArg arg)
        {
            visitor.VisitState(this, arg);
        }
    }
}
