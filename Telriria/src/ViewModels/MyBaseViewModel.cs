using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


using Telriria.Helpers;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Providers;
using System.Linq.Expressions;
using Telriria.NavigationModel;
using GalaSoft.MvvmLight;
using SdkManager;
using Telriria.AdobeAnalytics;

namespace Telriria.ViewModels
{
    /// <summary>
    /// Shared base for view-models: it owns bindings, detaches events on destroy and provides
    /// analytics state tracking.
    /// </summary>
    public class MyBaseViewModel : ViewModelBase, IStateTracker
    {
        protected readonly List<Binding> _Bindings;

        public MyBaseViewModel()
        {
            _Bindings = new List<Binding>();
            // Subscribing to a static event keeps this instance alive until DetachEvents
            // unsubscribes it.
            App.AppConfigurationDidChange += AppConfigurationDidChange;
        }

        #region AppConfiguration

        public virtual void AppConfigurationDidChange()
        {
            
        }

        #endregion

        #region ViewModel public properties

        public virtual NavigationViewModel NavigationViewModel { get; set; }

        public string Title
        {
            get { return _Title; }
            set
            {
                Set(() => Title, ref _Title, value);
            }
        }
        string _Title = string.Empty;

        #endregion

        #region Navigation events

        public virtual void GoTo(NavigationDescriptor nd, NavigationType navigationType = NavigationType.Push)
        {
            // PageEntry and Parameters are passed separately from the descriptor itself; nd must
            // not be null even when there is no navigation model.
            NavigationViewModel?.GoTo(nd, navigationType, nd.PageEntry, nd.Parameters);
        }

        public virtual void GoTo(string destId, NavigationType navigationType = NavigationType.Push, string pageEntryPoint = "", params object[] parameters)
        {
            var nd = NavigationDescriptionBuilder.NavigationDescriptorBy(destId);
            // Parameters are always overwritten, even with an empty array, so a descriptor from
            // the builder never keeps earlier ones.
            nd.Parameters = parameters;
            // An empty entry point keeps whatever PageEntry the builder set.
            if (!string.IsNullOrEmpty(pageEntryPoint))
                nd.PageEntry = pageEntryPoint;
            
            GoTo(nd, navigationType);
        }

        public virtual void PopTo(string destId, object tagTypeView)
        {
            // Unlike GoTo, this throws if no navigation model has been assigned.
            NavigationViewModel.PopTo(destId, tagTypeView);
        }

        #endregion

        #region Others methods

        public MyLabelProvider LabelProvider => App.LabelProvider;

        public void OnDestroy(NavigationDescriptor descriptor)
        {
            // Removes the page's descriptor so the navigation stack no longer lists a destroyed
            // view.
            if (descriptor != null)
                NavigationViewModel?.NavigationStack?.Remove(descriptor);
        }

        // Detaches localy declared events. Meant to be called by the view destoryer.
        protected virtual void DetachEvents()
        {
            // Unsubscribing first keeps configuration changes from reaching a view-model that is
            // being torn down.
            App.AppConfigurationDidChange -= AppConfigurationDidChange;
            // Null means no exceptions, so every event field in the hierarchy is cleared.
            DetachEvents(null);
            DetachBindings();
            // MVVM Light Cleanup runs last, after events and bindings are gone.
            Cleanup();
        }

        protected virtual void DetachEvents(params string[] exceptions)
        {
            var type = GetType();
            DetachEvents(type, exceptions);
        }

        // This method needs to iterate through the type hierarchy by able to detach the events defined in base classes.
        protected virtual void DetachEvents(Type type, string[] exceptions)
        {
            if (type == null)
                return;

            foreach (var ev in type.GetRuntimeEvents())
            {
                // Events named in exceptions keep their subscribers.
                if (exceptions == null || !exceptions.Contains(ev.Name))
                {
                    // Only events backed by a field declared on this exact type are cleared;
                    // events with custom accessors have no such field and are skipped.
                    var field = type.GetTypeInfo().GetDeclaredField(ev.Name);
                    field?.SetValue(this, null);
                }
            }
            this.Log("****** All Vm events have been detached from " + type.Name + "******", "DetachEvents", 114);
            // Recursion ends when BaseType is null, above object.
            DetachEvents(type.BaseType, exceptions);
        }

        #endregion

        /// <summary>
        /// Adds a binding based on the provided source property and target property.
        /// </summary>
        /// <remarks>
        /// The binding will automatically live until the View dies. Every time a new view is created, the bindings will be automatically
        /// recreated, to make sure when navigating back (di back stack) the binding goes back alive. If you need to manage you bindings manually,
        /// please use the extension methods of the <see cref="Extensions"/> class and keep track of the created bindings.
        /// </remarks>
        /// <typeparam name="TSource">The type of the source property. The type of the source property and the target property must be the same.</typeparam>
        /// <typeparam name="TTarget">The type of the target property.The type of the source property and the target property must be the same.</typeparam>
        /// <param name="sourcePropertyName">The name of the property on the source. That property must implement INotifyPropertyChanged.</param>
        /// <param name="targetPropertyName">The name of the target. That property must implement INotifyPropertyChanged.</param>
        /// <param name="mode">Determines the direction of the binding.</param>
        /// <param name="fallbackValue">Will be used if the value of the source cannot be accessed (for example: the source object or the
        /// target object doesn't exist).</param>
        /// <param name="targetNullValue">Will be used if the value of the source is null. Can set a different value than the fallback value.</param>
        /// <returns>A Binding object.</returns>
        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
            string sourcePropertyName,
            string targetPropertyName = null,
            BindingMode mode = BindingMode.OneWay,
            TSource fallbackValue = default(TSource),
            TSource targetNullValue = default(TSource))
        {
            // Every binding is recorded so DetachBindings can release it when the view goes away.
            var b = this.SetBinding<TSource, TTarget>(sourcePropertyName, targetPropertyName, mode, fallbackValue, targetNullValue);
            _Bindings.Add(b);
            return b;
        }

        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
            string sourcePropertyName,
            object target,
            string targetPropertyName = null,
            BindingMode mode = BindingMode.OneWay,
            TSource fallbackValue = default(TSource),
            TSource targetNullValue = default(TSource))
        {
            var b = this.SetBinding<TSource, TTarget>(sourcePropertyName, target, targetPropertyName, mode, fallbackValue, targetNullValue);
            _Bindings.Add(b);
            return b;
        }

        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
            Expression<Func<TSource>> sourcePropertyExpression,
            Expression<Func<TTarget>> targetPropertyExpression = null,
            BindingMode mode = BindingMode.OneWay,
            TSource fallbackValue = default(TSource),
            TSource targetNullValue = default(TSource))
        {
            var b = this.SetBinding<TSource, TTarget>(sourcePropertyExpression, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(b);
            return b;
        }

        protected Binding<TSource, TSource> AddBinding<TSource>(
            Expression<Func<TSource>> sourcePropertyExpression,
            BindingMode mode = BindingMode.OneWay,
            TSource fallbackValue = default(TSource),
            TSource targetNullValue = default(TSource))
        {
            var b = this.SetBinding<TSource>(sourcePropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(b);
            return b;
        }

        protected Binding<TSource, TTarget> AddBinding<TSource, TTarget>(
            Expression<Func<TSource>> sourcePropertyExpression,
            object target,
            Expression<Func<TTarget>> targetPropertyExpression = null,
            BindingMode mode = BindingMode.OneWay,
            TSource fallbackValue = default(TSource),
            TSource targetNullValue = default(TSource))
        {
            var b = this.SetBinding<TSource, TTarget>(sourcePropertyExpression, target, targetPropertyExpression, mode, fallbackValue, targetNullValue);
            _Bindings.Add(b);
            return b;
        }

        protected void DetachBindings()
        {
            // The list is not emptied, so a second call detaches the same bindings again.
            foreach (var b in _Bindings)
            {
                b.Detach();
            }
        }

        public virtual void OnDestroy()
        {
            DetachEvents();
        }

        #region ViewControllers

        public void RaisePropertyChangedOnMainThread(string propertyName)
        {
            // Property change notices for the UI are raised on the UI thread even when the change
            // happens on a background thread.
            UiThreadRunner.Run(() => RaisePropertyChanged(propertyName));
        }

        #endregion

        #region AdobeAnalyticsTracker

        public virtual string[] GetStateParameters()
        {
            // Null means the state is tracked without extra parameters.
            return null;
        }

        public virtual void HandleApplyArguments(ContextData ctxData)
        {

        }
        
        /// <summary>
        /// Internal wrapper handed to state tracking as a callback, so subclasses override
        /// HandleApplyArguments rather than expose it.
        /// </summary>
        internal void CallHandleApplyArguments(ContextData contextData)
        {
            HandleApplyArguments(contextData);
        }

        public virtual void SendViewStateTrack(NavigationDescriptor navigationDescriptor)
        {
            var state = AdobeAnalytics.State.StateByName(navigationDescriptor.TrackStateName);
            // State names without a matching state are not tracked.
            state?.Track(navigationDescriptor, CallHandleApplyArguments, GetStateParameters());
        }

        public virtual string[] GetStateAction(NavigationDescriptor navigationDescriptor)
        {
            // With an unknown state name the array holds a single null entry rather than being
            // empty.
            return (navigationDescriptor != null) ? new string[] { AdobeAnalytics.State.StateByName(navigationDescriptor.TrackStateName)?.Name } : null;
        }

        #endregion
    }
}
