using System;
using System.Linq;

namespace Common.Statemachine.Model
{
    /// <summary>
    /// The root <see cref="State{TInstance}"/> of a model. Initialise enters it for an instance;
    /// Evaluate hands a message to the instance's current states, innermost first, and takes the
    /// transition whose guard it passes.
    /// </summary>
    /// <typeparam name="TInstance">The state machine instance type.</typeparam>
    public class StateMachine<TInstance> : State<TInstance>
        where TInstance : IInstance<TInstance>
    {
        /// <summary>
        /// Set by Initialise; any change to the model clears it.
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

        /// <summary>
        /// Enters the machine for the instance: each region starts from its initial pseudo state.
        /// </summary>
        public void Initialise(TInstance instance)
        {
            Clean = true;
            Enter(this, instance, null, false);
        }

        /// <summary>
        /// Evaluates a message; returns whether a transition was taken. A terminated instance takes
        /// none.
        /// </summary>
        public bool Evaluate(TInstance instance, object message)
        {
            return !instance.IsTerminated && Evaluate(this, instance, message);
        }

        private bool Evaluate(State<TInstance> state, TInstance instance, object message)
        {
            // The first region whose current state takes the message ends the evaluation.
            foreach (var region in state.Regions.ToList())
            {
                var current = instance.GetCurrent(region);
                if (current != null && Evaluate(current, instance, message))
                    return true;
            }

            var transition = Select(state, instance, message);
            if (transition == null)
                return false;
            Traverse(transition, instance, message);
            return true;
        }

        /// <summary>
        /// The one outgoing transition whose guard passes, or null; more than one is a fault of the
        /// model.
        /// </summary>
        private static Transition<TInstance> Select(Vertex<TInstance> vertex, TInstance instance, object message)
        {
            var passing = vertex.Outgoing.Where(transition => transition.Guard(message, instance)).ToList();
            if (passing.Count > 1)
                throw new InvalidOperationException("More than one transition from " + vertex + " passes its guard");
            return passing.FirstOrDefault();
        }

        private void Traverse(Transition<TInstance> transition, TInstance instance, object message)
        {
            if (transition.Kind == TransitionKind.Internal)
            {
                transition.EffectBehavior?.Invoke(message, instance, false);
                return;
            }

            var source = transition.Source.Ancestry();
            var target = transition.Target.Ancestry();
            var i = 0;
            while (i < source.Count && i < target.Count && source[i] == target[i])
                i++;
            // A self transition, or one between a vertex and its ancestor, leaves and re-enters the
            // outer of the two; a local transition into the source's own children does not leave it.
            if (i == Math.Min(source.Count, target.Count) && (transition.Kind == TransitionKind.External || i == target.Count))
                i--;

            if (i < source.Count)
                Leave(source[i], instance, message);
            else
                Leave(instance.GetCurrent(target[i].Region), instance, message);
            transition.EffectBehavior?.Invoke(message, instance, false);

            // States on the way to the target are entered; their other regions start by default.
            for (; i < target.Count - 1; i++)
            {
                var state = (State<TInstance>)target[i];
                EnterOnly(state, instance, message, false);
                foreach (var region in state.Regions.Where(region => region != target[i + 1].Region).ToList())
                    EnterRegion(region, instance, message, false);
            }
            Enter(target[i], instance, message, false);
        }

        private static void Leave(Vertex<TInstance> vertex, TInstance instance, object message)
        {
            var state = vertex as State<TInstance>;
            if (state == null)
                return;
            foreach (var region in state.Regions.ToList())
            {
                var current = instance.GetCurrent(region);
                if (current != null)
                    Leave(current, instance, message);
            }
            state.ExitBehavior?.Invoke(message, instance, false);
        }

        private static void EnterOnly(State<TInstance> state, TInstance instance, object message, bool history)
        {
            if (state.Region != null)
                instance.SetCurrent(state.Region, state);
            state.EntryBehavior?.Invoke(message, instance, history);
        }

        private void Enter(Vertex<TInstance> vertex, TInstance instance, object message, bool deepHistory)
        {
            var pseudoState = vertex as PseudoState<TInstance>;
            if (pseudoState != null)
            {
                Enter(pseudoState, instance, message);
                return;
            }

            var state = (State<TInstance>)vertex;
            EnterOnly(state, instance, message, deepHistory);
            foreach (var region in state.Regions.ToList())
                EnterRegion(region, instance, message, deepHistory);
        }

        /// <summary>
        /// Starts a region from its initial pseudo state; under a deep history it resumes the
        /// region's last state instead.
        /// </summary>
        private void EnterRegion(Region<TInstance> region, TInstance instance, object message, bool deepHistory)
        {
            var current = instance.GetCurrent(region);
            if (deepHistory && current != null)
            {
                Enter(current, instance, message, true);
                return;
            }
            var initial = region.Vertices.OfType<PseudoState<TInstance>>().SingleOrDefault(vertex => vertex.IsInitial);
            if (initial != null)
                Enter(initial, instance, message);
        }

        private void Enter(PseudoState<TInstance> pseudoState, TInstance instance, object message)
        {
            if (pseudoState.Kind == PseudoStateKind.Terminate)
            {
                instance.Terminate();
                return;
            }

            var current = instance.GetCurrent(pseudoState.Region);
            if (pseudoState.IsHistory && current != null)
            {
                Enter(current, instance, message, pseudoState.Kind == PseudoStateKind.DeepHistory);
                return;
            }

            // Initial, Junction and Choice, and a history with nothing to resume, go on at once.
            var transition = Select(pseudoState, instance, message);
            if (transition == null)
                throw new InvalidOperationException("No transition from " + pseudoState + " passes its guard");
            Traverse(transition, instance, message);
        }
    }
}
