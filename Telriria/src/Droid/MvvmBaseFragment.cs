/*
 * A base support-library fragment tied to a view model of type T, which is created through its
 * parameterless constructor on first access unless a subclass assigns one. The AddBinding
 * overloads wrap MvvmLight's SetBinding and record every binding in _Bindings, so RemoveBinding
 * and DetachAllBindings can later detach them. The converter methods are thin forwards to
 * MvvmConverters; the static ones can be used without a fragment instance.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Android.Content;
using Android.Support.V4.App;
using Telriria.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;
using GalaSoft.MvvmLight;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Square.Picasso;
using Android.Text;
using Android.Graphics.Drawables;
using Java.Lang;
using Telriria.Droid.Helpers;

namespace Telriria.Droid
{
    public class MvvmBaseFragment<T> : Fragment where T : ViewModelBase, new()
    {
        protected T _Vm;

        public virtual T Vm
        {
            // Assigning null through the setter makes the next get create a fresh T.
            get => _Vm ?? (_Vm = new T());
            protected set
            {
                _Vm = value;
            }
        }

        /// <summary>
        /// This works on any object by reflection: it finds a public instance property named Vm on
        /// the runtime type. It returns null when the argument is null, when no such property
        /// exists, or when its value is not a T.
        /// </summary>
        public static T GetVm(object vmHandler)
        {
            if (vmHandler == null)
                return null;
            var type = vmHandler.GetType();
            var propertyInfo = type.GetProperty("Vm");
            if (propertyInfo == null)
                return null;
            return propertyInfo.GetValue(vmHandler, null) as T;
        }

            /// <summary>
            /// This holds each binding created through AddBinding, in creation order.
            /// </summary>
            protected readonly List<Binding> _Bindings = new List<Binding>();

        /// <summary>
        /// This overload binds a source expression to a target expression. With no target
        /// expression given, MvvmLight's own default for that case applies.
        /// </summary>
        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(Expression<System.Func<TSource>> sourcePropertyExpression, Expression<System.Func<TTarget>> targetPropertyExpression = null, BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            Binding<TSource, TTarget> binding = this.SetBinding(sourcePropertyExpression, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// This is the single-expression overload: source and target types are the same TSource.
        /// </summary>
        protected Binding<TSource, TSource> AddBinding<TSource>(Expression<System.Func<TSource>> sourcePropertyExpression, BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            Binding<TSource, TSource> binding = this.SetBinding(sourcePropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// This overload names an explicit target object that the target expression is read
        /// against.
        /// </summary>
        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(Expression<System.Func<TSource>> sourcePropertyExpression, object target, Expression<System.Func<TTarget>> targetPropertyExpression = null, BindingMode mode = BindingMode.Default, TSource fallbackValue = default(TSource), TSource targetNullValue = default(TSource))
        {
            Binding<TSource, TTarget> binding = this.SetBinding(sourcePropertyExpression, target, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// A null binding is ignored. Otherwise the binding is detached first and then dropped from
        /// _Bindings.
        /// </summary>
        protected void RemoveBinding<TSource, TTarget>(Binding<TSource, TTarget> binding)
        {
            if (binding == null)
                return;
            binding.Detach();
            _Bindings.Remove(binding);
        }

        /// <summary>
        /// Each recorded binding is detached, but _Bindings itself is left unchanged.
        /// </summary>
        public void DetachAllBindings()
        {
            foreach (var binding in _Bindings)
            {
                binding.Detach();
            }
        }

        protected ICharSequence HtmlToTextConverter(string val)
        {
            return MvvmConverters.HtmlToTextConverter(val);
        }

        protected ViewStates NullToVisibilityConverter(object obj)
        {
            return MvvmConverters.NullToVisibilityConverter(obj);
        }

        protected bool InvertedBoolConverter(bool val)
        {
            return MvvmConverters.InvertedBoolConverter(val);
        }

        public static ViewStates BoolToVisibilityConverter(bool val)
        {
            return MvvmConverters.BoolToVisibilityConverter(val);
        }

        public static ViewStates BoolToInvisibilityConverter(bool val)
        {
            return MvvmConverters.BoolToInvisibilityConverter(val);
        }

        protected ViewStates InvertedBoolToVisibilityConverter(bool val)
        {
           return MvvmConverters.InvertedBoolToVisibilityConverter(val);
        }

        public static int FLoatPercentToIntConverterter(float val)
        {
            return MvvmConverters.FLoatPercentToIntConverterter(val);
        }
    }
}
