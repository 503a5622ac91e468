/*
 * Raises PropertyChanged on any INotifyPropertyChanged object through reflection, so helpers
 * outside the class can fire its event. RaisePropertyChanged wraps the name in event args and
 * passes them to Raise. Raise finds the event's backing field, reads its delegate and invokes each
 * subscriber with the object as sender. SetProperty chains these as a setter: compare, assign, run
 * the callback, then notify.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Telriria.MVVM
{
    public static class ObservableObjectExtension
    {
        public static void RaisePropertyChanged(this INotifyPropertyChanged obj, string propertyName, string eventName = "PropertyChanged")
        {
            obj.Raise(eventName, new PropertyChangedEventArgs(propertyName));
        }

        private static void Raise<TEventArgs>(this object source, string eventName, TEventArgs eventArgs) where TEventArgs : EventArgs
        {
            Type objectType = source.GetType();

            // Up the inheritance tree to find the event field info
            FieldInfo eventFieldInfo = null;
            // GetField with Instance|NonPublic skips private fields declared on base classes, so
            // the loop climbs BaseType until some type declares a field named after the event, as
            // a field-like event does.
            while (eventFieldInfo == null && objectType != null)
            {
                eventFieldInfo = objectType.GetField(eventName,
                    BindingFlags.Instance
                    | BindingFlags.NonPublic);

                objectType = objectType.BaseType;
            }
            if (eventFieldInfo == null) return;

            var evtDelegate = eventFieldInfo.GetValue(source) as MulticastDelegate;
            if (evtDelegate == null) return;

            foreach (Delegate handler in evtDelegate.GetInvocationList())
            {
                handler?.Method?.Invoke(handler.Target, new object[] { source, eventArgs });
            }
        }

        public static bool SetProperty<T>(this INotifyPropertyChanged source, ref T backingStore, T value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            // Equal values return false with no callback and no notification.
            if (EqualityComparer<T>.Default.Equals(backingStore, value)) return false;
            backingStore = value;

            onChanged?.Invoke();

            source.RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
