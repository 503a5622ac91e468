using System;
using System.Collections.Generic;
using Common.Statemachine.Model;
using Xunit;

namespace Tests.Common
{
    public class StateMachineTests
    {
        private static Transition<StateMachineInstance> On(Vertex<StateMachineInstance> from, Vertex<StateMachineInstance> to, string message) =>
            from.To(to).When<string>((m, i) => m == message);

        [Fact]
        public void RunsTransitionsWithEntryExitAndHistory()
        {
            var log = new List<string>();
            var machine = new StateMachine<StateMachineInstance>("player");
            Region<StateMachineInstance> main = machine;
            var stopped = new State<StateMachineInstance>("stopped", main).Entry(i => log.Add("enter stopped"));
            var playing = new State<StateMachineInstance>("playing", main).Exit(i => log.Add("exit playing"));
            Region<StateMachineInstance> speed = playing;
            var normal = new State<StateMachineInstance>("normal", speed);
            var fast = new State<StateMachineInstance>("fast", speed).Exit(i => log.Add("exit fast"));
            new PseudoState<StateMachineInstance>("initial", main).To(stopped);
            new PseudoState<StateMachineInstance>("history", speed, PseudoStateKind.ShallowHistory).To(normal);
            On(stopped, playing, "play");
            On(normal, fast, "fast");
            On(playing, stopped, "stop").Effect(i => log.Add("stop"));
            On(stopped, new PseudoState<StateMachineInstance>("end", main, PseudoStateKind.Terminate), "off");

            var player = new StateMachineInstance("one");
            machine.Initialise(player);
            Assert.Same(stopped, player.GetCurrent(main));

            Assert.True(machine.Evaluate(player, "play"));
            Assert.Same(normal, player.GetCurrent(speed));
            Assert.True(machine.Evaluate(player, "fast"));
            Assert.True(machine.Evaluate(player, "stop"));
            Assert.Same(stopped, player.GetCurrent(main));
            Assert.Equal(new[] { "enter stopped", "exit fast", "exit playing", "stop", "enter stopped" }, log);

            Assert.True(machine.Evaluate(player, "play"));
            Assert.Same(fast, player.GetCurrent(speed));
            Assert.False(machine.Evaluate(player, "unknown"));

            machine.Evaluate(player, "stop");
            Assert.True(machine.Evaluate(player, "off"));
            Assert.True(player.IsTerminated);
            Assert.False(machine.Evaluate(player, "play"));
        }

        [Fact]
        public void TwoTransitionsPassingTheGuardIsAFaultOfTheModel()
        {
            var machine = new StateMachine<StateMachineInstance>("m");
            Region<StateMachineInstance> region = machine;
            var a = new State<StateMachineInstance>("a", region);
            new PseudoState<StateMachineInstance>("initial", region).To(a);
            a.To(new State<StateMachineInstance>("b", region));
            a.To(new State<StateMachineInstance>("c", region));
            var instance = new StateMachineInstance("i");
            machine.Initialise(instance);

            Assert.Throws<InvalidOperationException>(() => machine.Evaluate(instance, "any"));
        }
    }
}
