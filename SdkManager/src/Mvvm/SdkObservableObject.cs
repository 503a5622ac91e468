/*
 * Base for the SDK's observable types. SetProperty stores a value only when it differs under the
 * type's default equality, then runs the optional callback, logs, raises PropertyChanged and
 * returns whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SdkManager.Mvvm
{
public class SdkObservableObject : INotifyPropertyChanged
{
    internal virtual bool SetProperty<T>(ref T backingStore, T value,
        [CallerMemberName]string propertyName = "",
        Action onChanged = null)
    {
        if (EqualityComparer<T>.Default.Equals(backingStore, value))
            return false;

        backingStore = value;
        onChanged?.Invoke();
        RaisePropertyChanged(propertyName);
        return true;
    }
    public virtual event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Both CallerMemberName parameters default to the calling member. When SetProperty makes the
    /// call, the log therefore shows SetProperty and this file as its location, not the property
    /// setter.
    /// </summary>
    internal virtual void RaisePropertyChanged([CallerMemberName]string propertyName = "", [CallerMemberName]string memberName = "", [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0)
    {
        LogUtils.SdkLog(this, $"[{memberName}:{sourceFilePath?.Split('/')?.LastOrDefault()}:{sourceLineNumber}] RaisePropertyChanged: {propertyName}");
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
}
