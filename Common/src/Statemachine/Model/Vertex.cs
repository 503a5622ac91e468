using System.Collections.Generic;
using System.Linq;

namespace Common.Statemachine.Model
{
    /// <summary>
    /// Model element that may act as a source, target, or both for transitions.
    /// </summary>
    /// <typeparam name="TInstance">The instance type defined by the <see cref="Region{TInstance}"/> that contains the <see cref="Vertex{TInstance}"/>.</typeparam>
    public class Vertex<TInstance> : NamedElement 
        where TInstance : IInstance<TInstance>
    {
        /// <summary>
        /// A collection of Transitions which have their <see cref="Transition{TInstance}.Source"/> set to this <see cref="Vertex{TInstance}"/>.
        /// </summary>
        public readonly ICollection<Transition<TInstance>> Outgoing;

        /// <summary>
        /// A collection of Transitions which have their <see cref="Transition{TInstance}.Target"/> set to this <see cref="Vertex{TInstance}"/>.
        /// </summary>
        public readonly ICollection<Transition<TInstance>> Incoming;

        /// <summary>
        /// The <see cref="Region{TInstance}"/> which contains this <see cref="Vertex{TInstance}"/>.
        /// </summary>
        public readonly Region<TInstance> Region;

        /// <summary>
        /// Initializes a new instance of the <see cref="Vertex{TInstance}"/> class.
        /// </summary>
        /// <param name="name">The name of this <see cref="Vertex{TInstance}"/>.</param>
        /// <param name="parent">The <see cref="Region{TInstance}"/> which contains this <see cref="Vertex{TInstance}"/>.</param>
        internal Vertex(string name, Region<TInstance> parent)
            : base(name, parent)
        {
            // Sets, so registering the same transition twice has no effect.
            Outgoing = new HashSet<Transition<TInstance>>();
            Incoming = new HashSet<Transition<TInstance>>();
            Region = parent;
            // A null parent is accepted. Such a vertex is not registered anywhere, and the base
            // Root getter would throw on it because it reads Region.
            if (Region != null)
            {
                Region.Vertices.Add(this);
                // Must follow the Region assignment, since Root goes through Region.
                Root.Clean = false;
            }

        }

        /// <summary>
        /// Removes this instance and all <see cref="Transition{TInstance}"/>s which come from or point to this <see cref="Vertex{TInstance}"/>
        /// </summary>
        public virtual void Remove()
        {
            // remove any transitions coming from or pointing to this vertex
            foreach (var transition in Outgoing.Union(Incoming).ToList())
                transition.Remove();
            // Assumes a parent region; on a vertex with a null Region this throws.
            Region.Vertices.Remove(this);
            Root.Clean = false;
        }

        /// <summary>
        /// The vertices in the [parental] heirarchy of this <see cref="Vertex{TInstance}"/>, ending with this <see cref="Vertex{TInstance}"/>
        /// </summary>
        internal List<Vertex<TInstance>> Ancestry()
        {
            // Builds the path root-first by recursing through the parent states, then appends this
            // vertex. Example: for vertex V in a region of state S, where S sits in a region of
            // the parentless vertex M, the result is [M, S, V]. Each call returns a new list, so
            // callers may modify it.
            var result = Region != null ? Region.State.Ancestry() : new List<Vertex<TInstance>>();
            result.Add(this);
            return result;
        }

        /// <summary>
        /// The root <see cref="StateMachine{TInstance}"/> of this <see cref="Vertex{TInstance}"/>
        /// </summary>
        /// <value>The <see cref="StateMachine{TInstance}"/></value>
        public virtual StateMachine<TInstance> Root
        {
            get { return Region.Root; }
        }

        /// <summary>
        /// Helper method to easily declare a <see cref="Transition{TInstance}"/> to the given <see cref="Vertex{TInstance}"/> with the given <see cref="TransitionKind"/>.
        /// </summary>
        /// <param name="target">The <see cref="Vertex{TInstance}"/> which will be the <see cref="Transition{TInstance}.Target"/></param>
        /// <param name="kind">The <see cref="TransitionKind"/></param>
        /// <returns>A <see cref="Transition{TInstance}"/>.</returns>
        public Transition<TInstance> To(Vertex<TInstance> target = null, TransitionKind kind = TransitionKind.External)
        {
            return new Transition<TInstance>(this, target, kind);
        }

        /// <summary>
        /// Accepts the specified visitor as a <see cref="Visitor{TInstance}"/> pattern for the <see cref="Vertex{TInstance}"/>
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public virtual void Accept(Visitor<TInstance> visitor)
        {
            visitor.VisitVertex(this);
        }
        /// <summary>
        /// Accepts the specified visitor with a visitor <typeparamref name="TArg" />
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <param name="arg">The argument.</param>
        /// <typeparam name="TArg">The type of the argument.</typeparam>
        public virtual void Accept<TArg>(Visitor<TInstance, TArg> visitor, TArg arg)
        {
            visitor.VisitVertex(this, arg);
        }
    }
}
