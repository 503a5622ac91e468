using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Telriria.Helpers
{
    /// <summary>
    /// Base class for all ViewModel classes in the app.
    /// It provides support for various helper methods and
    /// default implementation of <see cref="T:System.ComponentModel.INotifyPropertyChanged"/> interface.
    /// </summary>
    public class ObservableObject : System.ComponentModel.INotifyPropertyChanged
    {
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            // Returns false when the value is unchanged, so neither onChanged nor PropertyChanged
            // runs.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // onChanged runs before PropertyChanged, so listeners see any state it updates.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // A local copy guards against the last handler being removed between the null check
            // and the call.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
