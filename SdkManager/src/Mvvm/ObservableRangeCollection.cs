using System.Collections.Generic;

namespace SdkManager.Mvvm
{
    /// <summary>
    /// Refractored.MvvmHelpers' range collection under the name the SDK's files use.
    /// </summary>
    public class ObservableRangeCollection<T> : MvvmHelpers.ObservableRangeCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
