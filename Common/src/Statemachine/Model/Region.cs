using System.Collections.Generic;
using System.Linq;
using Common.Tracking;

namespace Common.Statemachine.Model
{
    /// <summary>
    /// Model element that acts as a container for <see cref="Vertex{TInstance}"/>
    /// </summary>
    /// <typeparam name="TInstance">
    /// The state machine instance which defines the context / object / family of STM
    /// </typeparam>
    public class Region<TInstance> : NamedElement 
        where TInstance : IInstance<TInstance>
    {
        /// <summary>
        /// The state which contains this <see cref="Region{TInstance}"/> as a child
        /// </summary>
        public readonly State<TInstance> State;
        /// <summary>
        /// Gets the name of the default region.
        /// </summary>
        /// <value>The default <see cref="Region{TInstance}"/> name.</value>
        public static string DefaultName = "default";
        /// <summary>
        /// A collection of non-contextual <see cref="Vertex{TInstance}"/> in the <see cref="Region{TInstance}"/>.
        /// </summary>
        public ICollection<Vertex<TInstance>> Vertices;
        /// <summary>
        /// Retrieves a named <see cref="Region{TInstance}"/> from the specified <paramref name="state"/>.
        /// </summary>
        /// <remarks>
        /// For the sake of convenient access to state with a single region, an implicit cast is also provided, which provides a "default" region for the given state.
        /// e.g. <code>State&lt;Foo&gt; state; Region region = state;</code> returns a <see cref="Region{TInstance}"/> with the name "default".
        /// </remarks>
        /// <returns>The named <see cref="Region{TInstance}"/></returns>
        /// <param name="state">The state that contains the <see cref="Region{TInstance}"/>.</param> 
        public static implicit operator Region<TInstance>(State<TInstance> state)
        {
            // Looks up the region named DefaultName, or creates it. Creating it also registers it
            // with the state and resets Root.Clean, so this conversion can change the model.
            // SingleOrDefault throws if the state holds two regions with that name. DefaultName is
            // a mutable static, so changing it changes which region every later cast finds.
            return state.Regions.SingleOrDefault(region => region.Name == DefaultName) ?? new Region<TInstance>(DefaultName, state);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Region{TInstance}"/> class.
        /// </summary>
        /// <param name="name">The name of the <see cref="Region{TInstance}"/>.</param>
        /// <param name="state">The state that contains this <see cref="Region{TInstance}"/>.</param>
        public Region(string name, State<TInstance> state)
            : base(name, state)
        {
            // A set, so adding the same vertex twice has no effect.
            Vertices = new HashSet<Vertex<TInstance>>();
            State = state;
            // The region registers itself on construction, which is how the implicit cast finds it
            // on the next call.
            State.Regions.Add(this);
            // Every structural change, add or remove, resets Root.Clean.
            State.Root.Clean = false;
        }

        /// <summary>
        /// Removes the <see cref="Region{TInstance}"/> and any children.
        /// </summary>
        public void Remove()
        {
            // Takes a snapshot first, because each vertex.Remove() deletes itself from Vertices,
            // and changing the live set during enumeration would throw.
            foreach (var vertex in Vertices.ToList())
                vertex.Remove();
            State.Regions.Remove(this);
            State.Root.Clean = false;
        }

        /// <summary>
        /// Retrieves the root <see cref="StateMachine{TInstance}"/> of this <see cref="Region{TInstance}"/>
        /// </summary>
        /// <value>The <see cref="StateMachine{TInstance}"/> that contains this <see cref="Region{TInstance}"/>.</value>
        public StateMachine<TInstance> Root
        {
            get { return State.Root; }
        }

        /// <summary>
        /// Accepts the specified visitor as a <see cref="Visitor{TInstance}"/> pattern for the <see cref="Region{TInstance}"/>
        /// </summary>
        /// <param name="visitor">The visitor.</param> 
        public virtual void Accept(Visitor<TInstance> visitor)
        {
            visitor.VisitRegion(this);
        }

        /// <summary>
        /// Accepts the specified visitor with a visitor <typeparamref name="TArg" />
        /// </summary>
        /// <param name="visitor">The visitor.</param> 
        /// <param name="arg">The argument.</param>
        /// <typeparam name="TArg">The type of the argument.</typeparam>
        public virtual void Accept<TArg>(Visitor<TInstance, TArg> visitor, TArg arg)
        {
            visitor.VisitRegion(this, arg);
        }
    }
}
