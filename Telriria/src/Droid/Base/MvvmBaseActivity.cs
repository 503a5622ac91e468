/*
 * Base activity for MVVM Light screens. Vm creates the view model of type T on first use, through
 * its parameterless constructor. Each AddBinding overload calls MVVM Light's SetBinding extension
 * on this activity and records the binding it returns. OnStop detaches the recorded bindings, so
 * values stop flowing between the view model and the views once the activity is stopped.
 * HtmlToTextConverter turns HTML strings into styled text.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Helpers;
using System.Linq.Expressions;
using Android.Support.V7.App;
using Android.Views;

using Android.Text;
using Java.Lang;
using Android.Text.Style;
using Android.Runtime;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Gms.Analytics;
using Android.Gms.Maps;

using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Gms.Maps.Model;
using Telriria.Models;
using File = System.IO.File;
using Android.Widget;

using Telriria.Helpers;

namespace Telriria.Droid.Base
{
    public abstract class MvvmBaseActivity<T> : AppCompatActivity where T : ViewModelBase, new()
	{
        /// <summary>
        /// Only the AddBinding overloads add to this list; bindings made by calling SetBinding
        /// directly are not detached in OnStop.
        /// </summary>
        protected readonly List<Binding> _Bindings = new List<Binding>();

		private T _Vm;
		/// <summary>
		/// The first read creates T and stores it; later reads return that same instance.
		/// </summary>
		protected T Vm => _Vm ?? (_Vm = new T());

		/// <summary>
		/// Overload without a target object: the arguments go to SetBinding unchanged, called on
		/// this activity.
		/// </summary>
		protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
			string sourcePropertyName,
			string targetPropertyName = null,
			BindingMode mode = BindingMode.Default,
			TSource fallbackValue = default(TSource),
			TSource targetNullValue = default(TSource))
		{
            var convertedBindings = this.SetBinding<TSource, TTarget>(sourcePropertyName, targetPropertyName, mode, fallbackValue, targetNullValue);
            _Bindings.Add(convertedBindings);
            return convertedBindings;
		}

		/// <summary>
		/// Same as the name-based overload, but with an explicit target object for the target
		/// property name.
		/// </summary>
		protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
			string sourcePropertyName,
			object target,
			string targetPropertyName = null,
			BindingMode mode = BindingMode.Default,
			TSource fallbackValue = default(TSource),
			TSource targetNullValue = default(TSource))
		{
			var convertedBindings = this.SetBinding<TSource, TTarget>(sourcePropertyName, target, targetPropertyName, mode, fallbackValue, targetNullValue);
			_Bindings.Add(convertedBindings);
			return convertedBindings;
		}

		/// <summary>
		/// Expression overloads pick properties through lambdas, so a renamed property fails to
		/// compile instead of failing at runtime.
		/// </summary>
		protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
			Expression<Func<TSource>> sourcePropertyExpression,
			Expression<Func<TTarget>> targetPropertyExpression = null,
			BindingMode mode = BindingMode.Default,
			TSource fallbackValue = default(TSource),
			TSource targetNullValue = default(TSource))
		{
			var convertedBindings = this.SetBinding(sourcePropertyExpression, targetPropertyExpression, mode, fallbackValue, targetNullValue);
			_Bindings.Add(convertedBindings);
			return convertedBindings;
		}

		protected Binding<TSource, TSource> AddBinding<TSource>(
			Expression<Func<TSource>> sourcePropertyExpression,
			BindingMode mode = BindingMode.Default,
			TSource fallbackValue = default(TSource),
			TSource targetNullValue = default(TSource))
		{
			var convertedBindings = this.SetBinding(sourcePropertyExpression, mode, fallbackValue, targetNullValue);
			_Bindings.Add(convertedBindings);
			return convertedBindings;
		}

		protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
			Expression<Func<TSource>> sourcePropertyExpression,
			object target,
			Expression<Func<TTarget>> targetPropertyExpression = null,
			BindingMode mode = BindingMode.Default,
			TSource fallbackValue = default(TSource),
			TSource targetNullValue = default(TSource))
		{
			var convertedBindings = this.SetBinding(sourcePropertyExpression, target, targetPropertyExpression, mode, fallbackValue, targetNullValue);
			_Bindings.Add(convertedBindings);
			return convertedBindings;
		}

		protected override void OnStop()
		{
			base.OnStop();
			// Bindings are detached after base.OnStop, and this class does not reattach them.
			foreach (var binding in _Bindings)
			{
				binding.Detach();
			}
		}

		protected ICharSequence HtmlToTextConverter(string val)
		{
			// A null input becomes an empty string. No image getter is supplied, and the tag
			// handler is given the tags that Android's converter cannot interpret itself.
			return Android.Text.Html.FromHtml(val ?? "", null, new MyTagHandler());
		}
	}
}
