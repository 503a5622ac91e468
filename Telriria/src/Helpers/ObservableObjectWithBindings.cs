/*
 * Wraps MvvmLight's SetBinding so that every binding a subclass creates is recorded in one list.
 * The three AddBinding overloads differ in whether a target property or a separate target object
 * is given, and each returns the binding it stored. RemoveBinding takes a single binding out,
 * while Dispose hands the whole list to DetachAllBindings.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Helpers
{
    /// <summary>
    /// Tracks bindings made through AddBinding so Dispose can detach them all together.
    /// </summary>
    public class ObservableObjectWithBindings : ObservableObject, IDisposable
    {
        /// <summary>
        /// Filled by AddBinding and shortened by RemoveBinding; being protected, it can also be
        /// reached directly by subclasses.
        /// </summary>
        protected readonly List<Binding> _Bindings = new List<Binding>();

        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(Expression<Func<TSource>> sourcePropertyExpression, Expression<Func<TTarget>> targetPropertyExpression = null, BindingMode mode = BindingMode.OneWay, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            var newBinding = this.SetBinding(sourcePropertyExpression, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(newBinding);
            return newBinding;
        }

        protected Binding<TSource, TSource> AddBinding<TSource>(Expression<Func<TSource>> sourcePropertyExpression,
            BindingMode mode = BindingMode.OneWay, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            // With no target expression, the target type is the source type, as the return type
            // Binding<TSource, TSource> shows.
            var newBinding = this.SetBinding(sourcePropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(newBinding);
            return newBinding;
        }

        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(Expression<Func<TSource>> sourcePropertyExpression,
            object target, Expression<Func<TTarget>> targetPropertyExpression = null, BindingMode mode = BindingMode.OneWay,
            TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            // The target property is read on the given target object rather than on this instance.
            var newBinding = this.SetBinding(sourcePropertyExpression, target, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(newBinding);
            return newBinding;
        }

        /// <summary>
        /// Detaches the binding and also removes it from the list; null is ignored.
        /// </summary>
        protected void RemoveBinding<TSource, TTarget>(Binding<TSource, TTarget> binding)
        {
            if (binding == null)
                return;
            binding.Detach();
            _Bindings.Remove(binding);
        }

        /// <summary>
        /// Detaches bindings but leaves them in the list, so calling this again detaches them a
        /// second time.
        /// </summary>
        public void DetachAllBindings()
        {
            foreach (var binding in _Bindings)
            {
                binding.Detach();
            }
        }

        public void Dispose()
        {
            // Dispose leaves _Bindings filled, so the instance still holds a reference to every
            // binding afterwards.
            DetachAllBindings();
        }
    }
}
