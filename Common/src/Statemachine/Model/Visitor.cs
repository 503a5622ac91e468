namespace Common.Statemachine.Model
{
    /// <summary>
    /// Walks a state machine model: a region visits its vertices, a state its regions. Override the
    /// Visit methods of the elements of interest.
    /// </summary>
    public abstract class Visitor<TInstance>
        where TInstance : IInstance<TInstance>
    {
        public virtual void VisitRegion(Region<TInstance> region)
        {
            foreach (var vertex in region.Vertices)
                vertex.Accept(this);
        }

        public virtual void VisitVertex(Vertex<TInstance> vertex)
        {
        }

        public virtual void VisitState(State<TInstance> state)
        {
            VisitVertex(state);
            foreach (var region in state.Regions)
                region.Accept(this);
        }
    }

    /// <summary>
    /// A <see cref="Visitor{TInstance}"/> that hands an argument down the walk.
    /// </summary>
    public abstract class Visitor<TInstance, TArg>
        where TInstance : IInstance<TInstance>
    {
        public virtual void VisitRegion(Region<TInstance> region, TArg arg)
        {
            foreach (var vertex in region.Vertices)
                vertex.Accept(this, arg);
        }

        public virtual void VisitVertex(Vertex<TInstance> vertex, TArg arg)
        {
        }

        public virtual void VisitState(State<TInstance> state, TArg arg)
        {
            VisitVertex(state, arg);
            foreach (var region in state.Regions)
                region.Accept(this, arg);
        }
    }
}
