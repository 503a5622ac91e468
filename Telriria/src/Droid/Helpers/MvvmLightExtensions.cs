/*
 * Adds MvvmLight bindings to a CachingViewHolder, keyed by their target. It also provides static
 * converters that turn view model values into view states, text and integers for use in bindings.
 */
using System;
using System.Linq.Expressions;
using Telriria.Droid.Base;
using GalaSoft.MvvmLight.Helpers;
using Android.Text;
using Android.Views;
using Android.Widget;
using static Android.Text.Html;

namespace Telriria.Droid.Helpers
{
    public static class MvvmLightExtensions
    {
        public static Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
          this CachingViewHolder holder,
          object source,
          Expression<Func<TSource>> sourcePropertyExpression,
          object target = null,
          Expression<Func<TTarget>> targetPropertyExpression = null,
          BindingMode mode = BindingMode.Default,
          TSource fallbackValue = default(TSource),
          TSource targetNullValue = default(TSource))
        {
            // Any binding already saved for this target is removed before the new one is saved, so
            // each target keeps at most one binding when a recycled holder is bound again.
            holder.DeleteBinding(target);
            var binding = new Binding<TSource, TTarget>(source, sourcePropertyExpression, target, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            holder.SaveBinding(target, binding);
            return binding;
        }

        /// <summary>
        /// Same as the expression-based overload, but it names the properties with strings instead
        /// of expressions.
        /// </summary>
        public static Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
          this CachingViewHolder holder,
          object source,
          string sourcePropertyName,
          object target = null,
          string targetPropertyName = null,
          BindingMode mode = BindingMode.Default,
          TSource fallbackValue = default(TSource),
          TSource targetNullValue = default(TSource))
        {
            holder.DeleteBinding(target);
            var binding = new Binding<TSource, TTarget>(source, sourcePropertyName, target, targetPropertyName, mode, fallbackValue, targetNullValue);
            holder.SaveBinding(target, binding);
            return binding;
        }
    }

    public static class MvvmConverters
    {
        public static Java.Lang.ICharSequence HtmlToTextConverter(string val)
{
            // A null value becomes empty text. Tags are handled by MyTagHandler.
            return FromHtml(val ?? "", null, new MyTagHandler());
        }

        public static ViewStates NullToVisibilityConverter(Object obj)
        {
            return obj != null ? ViewStates.Visible : ViewStates.Gone;
        }

        public static Boolean InvertedBoolConverter(Boolean val)
        {
            return !val;
        }

        public static ViewStates BoolToInvisibilityConverter(Boolean val)
        {
            // Unlike BoolToVisibilityConverter, false gives Invisible, so the view keeps its space
            // in the layout.
            return !val ? ViewStates.Invisible : ViewStates.Visible;
        }

        public static int FLoatPercentToIntConverterter(Single val)
        {
            // Convert.ToInt32 rounds halves to the even number, so 0.125f gives 12.5, which
            // becomes 12, and 0.375f gives 37.5, which becomes 38.
            return Convert.ToInt32(val * 100);
        }

        public static ViewStates BoolToVisibilityConverter(Boolean val)
        {
            return !val ? ViewStates.Gone : ViewStates.Visible;
        }

        public static ViewStates InvertedBoolToVisibilityConverter(Boolean val)
        {
            return !val ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
