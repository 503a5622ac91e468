// Stand-in for Android.Arch.Lifecycle (the architecture components' lifecycle): the process's
// lifecycle owner, started when its first activity starts and stopped when its last one stops;
// an observer's methods marked [Lifecycle.Event.OnStart] / [Lifecycle.Event.OnStop] are called then,
// on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Arch.Lifecycle
{
    public interface ILifecycleObserver : Android.Runtime.IJavaObject
    {
    }

    public interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
        Lifecycle Lifecycle { get; }
    }

    public abstract class Lifecycle : Java.Lang.Object
    {
        public abstract void AddObserver(ILifecycleObserver observer);

        public sealed class Event
        {
            [AttributeUsage(AttributeTargets.Method)]
            public sealed class OnStartAttribute : Attribute
            {
            }

            [AttributeUsage(AttributeTargets.Method)]
            public sealed class OnStopAttribute : Attribute
            {
            }
        }
    }

    public sealed class ProcessLifecycleOwner : Java.Lang.Object, ILifecycleOwner
    {
        static readonly ProcessLifecycleOwner owner = new ProcessLifecycleOwner();
        readonly Registry registry = new Registry();
        int started;

        ProcessLifecycleOwner() { }

        public static ILifecycleOwner Get() => owner;

        public Lifecycle Lifecycle => registry;

        internal static void ActivityStarted()
        {
            if (++owner.started == 1)
                owner.registry.Dispatch(typeof(Lifecycle.Event.OnStartAttribute));
        }

        internal static void ActivityStopped()
        {
            // The stop is dispatched at once in this stub, whereas Android's ProcessLifecycleOwner
            // waits about 700 ms after the last activity stops before it sends ON_STOP, so a quick
            // restart there sends no stop at all.
            if (owner.started > 0 && --owner.started == 0)
                owner.registry.Dispatch(typeof(Lifecycle.Event.OnStopAttribute));
        }

        sealed class Registry : Lifecycle
        {
            readonly List<ILifecycleObserver> observers = new List<ILifecycleObserver>();

            /// <summary>An observer added while the process is started hears OnStart at once.</summary>
            public override void AddObserver(ILifecycleObserver observer)
            {
                observers.Add(observer);
                if (owner.started > 0)
                    Call(observer, typeof(Event.OnStartAttribute));
            }

            internal void Dispatch(Type @event)
            {
                foreach (var observer in observers.ToList())
                    Call(observer, @event);
            }

            static void Call(ILifecycleObserver observer, Type @event)
            {
                foreach (var method in observer.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(m => m.IsDefined(@event)))
                    method.Invoke(observer, null);
            }
        }
    }
}
