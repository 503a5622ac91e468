// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.Extensions: SetBinding creates a binding
// (see Binding.cs); SetCommand runs a command on an element's event while the command can execute,
// and keeps the element's Enabled in step with CanExecute.
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>
    /// Hands each SetBinding overload's arguments to a Binding constructor, passing the source
    /// object as target, no target, or the given one. SetCommand needs a writable bool Enabled
    /// property to keep Enabled in step; without one it only subscribes. EventSubscription attaches
    /// a handler by event name, and that handler checks CanExecute again each time the event fires.
    /// </summary>
    public static class Extensions
    {
        public static Binding<TSource, TTarget> SetBinding<TSource, TTarget>(this object source,
            Expression<Func<TSource>> sourcePropertyExpression, object target, Expression<Func<TTarget>> targetPropertyExpression = null,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            return new Binding<TSource, TTarget>(source, sourcePropertyExpression, target, targetPropertyExpression, mode, fallbackValue, targetNullValue);
        }

        public static Binding<TSource, TTarget> SetBinding<TSource, TTarget>(this object target,
            Expression<Func<TSource>> sourcePropertyExpression, Expression<Func<TTarget>> targetPropertyExpression = null,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            return new Binding<TSource, TTarget>(sourcePropertyExpression, targetPropertyExpression, mode, fallbackValue, targetNullValue);
        }

        public static Binding<TSource, TSource> SetBinding<TSource>(this object source,
            Expression<Func<TSource>> sourcePropertyExpression,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            return new Binding<TSource, TSource>(sourcePropertyExpression, null, mode, fallbackValue, targetNullValue);
        }

        public static Binding<TSource, TTarget> SetBinding<TSource, TTarget>(this object source,
            string sourcePropertyName, object target, string targetPropertyName = null,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            return new Binding<TSource, TTarget>(source, sourcePropertyName, target, targetPropertyName, mode, fallbackValue, targetNullValue);
        }

        /// <summary>Binds two properties of the same object.</summary>
        public static Binding<TSource, TTarget> SetBinding<TSource, TTarget>(this object source,
            string sourcePropertyName, string targetPropertyName = null,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            return new Binding<TSource, TTarget>(source, sourcePropertyName, source, targetPropertyName, mode, fallbackValue, targetNullValue);
        }

        public static void SetCommand(this object element, string eventName, ICommand command)
        {
            var enabled = element.GetType().GetProperty("Enabled", typeof(bool));
            if (enabled != null && enabled.CanWrite)
            {
                enabled.SetValue(element, command.CanExecute(null));
                command.CanExecuteChanged += (s, e) => enabled.SetValue(element, command.CanExecute(null));
            }
            EventSubscription.Subscribe(element, eventName, () =>
            {
                if (command.CanExecute(null))
                    command.Execute(null);
            });
        }

        /// <summary>On the element's default event: CheckedChange for a compound button, else Click.</summary>
        public static void SetCommand(this object element, ICommand command)
        {
            SetCommand(element, element.GetType().GetEvent("CheckedChange") != null ? "CheckedChange" : "Click", command);
        }
    }
}
