/*
 * Tracks MVVM Light bindings by target object and target property, so a new binding for the same
 * target and property detaches and replaces the old one. Each AddBinding and DeleteBinding
 * overload turns its target and property, given as a name or a property lambda, into one string
 * key. It then works through the key-based DeleteBinding and SaveBinding, which lock the
 * dictionary. DeleteAllBindings detaches every stored binding and empties the dictionary.
 */
using GalaSoft.MvvmLight.Helpers;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using SdkManager;

namespace Telriria.Helpers
{
    public class GenericBind
    {
        /// <summary>
        /// Keys have the form "identityHash.propertyName" (see GetKey), with one binding per key.
        /// </summary>
        readonly Dictionary<string, Binding> _bindings = new Dictionary<string, Binding>();

        /// <summary>
        /// Detaches the binding before removing it and returns it, or returns null when the key is
        /// unknown.
        /// </summary>
        public Binding DeleteBinding(string key)
        {
            lock (_bindings)
            {
                if (_bindings.ContainsKey(key))
                {
                    var existingBinding = _bindings[key];
                    existingBinding.Detach();
                    _bindings.Remove(key);
                    return existingBinding;
                }
            }
            return null;
        }

        public Binding DeleteBinding(object target, string targetPropertyName = null)
        {
            var key = GetKey(target, targetPropertyName);
            return DeleteBinding(key);
        }

        public Binding DeleteBinding<TTarget>(object target, Expression<Func<TTarget>> targetPropertyExpression)
        {
            var key = GetKey<TTarget>(target, targetPropertyExpression);
            return DeleteBinding(key);
        }

        /// <summary>
        /// Keys are removed only after the loop, because a Dictionary cannot be changed while it is
        /// being enumerated; each binding is detached first.
        /// </summary>
        public void DeleteAllBindings()
        {
            List<string> keysToRemove = new List<string>();

            foreach (var kvp in _bindings)
            {
                string key = kvp.Key;
                if (_bindings.ContainsKey(key))
                {
                    var existingBinding = _bindings[key];
                    existingBinding.Detach();
                    keysToRemove.Add(key);
                }
            }

            foreach (string key in keysToRemove)
            {
                _bindings.Remove(key);
            }
        }

        /// <summary>
        /// A binding already under the key is detached before the new one takes its place, so at
        /// most one binding per key stays attached.
        /// </summary>
        public void SaveBinding(string key, Binding binding)
        {
            lock (_bindings)
            {
                if (_bindings.ContainsKey(key))
                {
                    _bindings[key].Detach();
                    _bindings[key] = binding;
                }
                else
                {
                    _bindings.Add(key, binding);
                }
            }
        }

        /// <summary>
        /// Accepts only a member access lambda, so () =&gt; label.Text gives "Text"; a body that is
        /// a method call or a conversion throws ArgumentException.
        /// </summary>
        private string GetPropertyName<T>(Expression<Func<T>> propertyLambda)
        {
            var me = propertyLambda.Body as MemberExpression;

            if (me == null)
            {
                throw new ArgumentException($"Expression '{propertyLambda}' can't be cast to a MemberExpression.");
            }

            if (me.Member == null)
            {
                throw new ArgumentException($"Expression '{propertyLambda}' member.Member is null.");
            }

            return me.Member.Name;
        }

        private string GetKey<T>(object target, Expression<Func<T>> targetPropertyExpression)
        {
            var targetPropertyName = GetPropertyName<T>(targetPropertyExpression);
            return GetKey(target, targetPropertyName);
        }

        /// <summary>
        /// RuntimeHelpers gives the identity hash, so a target's own GetHashCode does not shape the
        /// key; a null target hashes to 0, and with a null name the key is "0.".
        /// </summary>
        private string GetKey(object target, string targetPropertyName)
        {
            var targetHash = RuntimeHelpers.GetHashCode(target).ToString();
            return $"{targetHash}.{targetPropertyName}";
        }

        /// <summary>
        /// The key comes from the target side only, so a new binding for the same target property
        /// replaces the old one whatever its source.
        /// </summary>
        public Binding<TSource, TTarget> AddBinding<TSource, TTarget>(object source, string sourcePropertyName, object target = null, string targetPropertyName = null, BindingMode mode = BindingMode.OneWay, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            var key = GetKey(target, targetPropertyName);
            DeleteBinding(key);

            var binding = new Binding<TSource, TTarget>(source, sourcePropertyName, target, targetPropertyName, mode, fallbackValue, targetNullValue);
            SaveBinding(key, binding);

            return binding;
        }

        public Binding<TSource, TTarget> AddBinding<TSource, TTarget>(object source, Expression<Func<TSource>> sourcePropertyExpression, object target = null, Expression<Func<TTarget>> targetPropertyExpression = null, BindingMode mode = BindingMode.OneWay, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            // A null target expression gives the same key as a null property name does in the
            // string overload.
            var key = targetPropertyExpression == null ? GetKey(target, null) : GetKey<TTarget>(target, targetPropertyExpression);
            this.Log(key);
            DeleteBinding(key);

            var binding = new Binding<TSource, TTarget>(source, sourcePropertyExpression, target, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            SaveBinding(key, binding);

            return binding;
        }
    }
}
