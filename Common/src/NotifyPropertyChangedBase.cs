/*
 * Lets model objects raise property change events either at once or, inside a global update batch,
 * deferred. The counter, the lock and the pending list are static and shared by every subclass
 * instance, so a batch opened anywhere holds back events everywhere.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Common
{
    /// <summary>
    /// INotifyPropertyChanged base of the model classes. Between BeginUpdating and the matching
    /// EndUpdating the notifications of all instances are held back and raised once each when the
    /// outermost EndUpdating runs.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        private static readonly object locker = new object();
        private static int updating;
        private static readonly List<KeyValuePair<NotifyPropertyChangedBase, string>> pending = new List<KeyValuePair<NotifyPropertyChangedBase, string>>();

        public event PropertyChangedEventHandler PropertyChanged;

        public static void BeginUpdating()
        {
            lock (locker)
                updating++;
        }

        public static void EndUpdating()
        {
            List<KeyValuePair<NotifyPropertyChangedBase, string>> held;
            lock (locker)
            {
                // An EndUpdating with no open batch does nothing, and inner ends only lower the
                // count. For example Begin, Begin, End, End raises the held events only at the
                // second End.
                if (updating == 0 || --updating > 0)
                    return;
                // The list is copied and cleared under the lock, and the handlers run after the
                // lock is released. Events raised from a handler then go straight out instead of
                // into this batch.
                held = new List<KeyValuePair<NotifyPropertyChangedBase, string>>(pending);
                pending.Clear();
            }
            foreach (var notification in held)
                notification.Key.OnPropertyChanged(notification.Value);
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            lock (locker)
            {
                if (updating > 0)
                {
                    // One entry is kept per instance and property: raising X twice on the same
                    // object in a batch gives one event, in the order of first raising.
                    if (!pending.Exists(held => held.Key == this && held.Value == propertyName))
                        pending.Add(new KeyValuePair<NotifyPropertyChangedBase, string>(this, propertyName));
                    return;
                }
            }
            OnPropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(PropertyUtility.GetPropertyName(propertyExpression));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
