// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.BindingMode: the direction a binding copies
// values in. Default works as OneWay.
namespace GalaSoft.MvvmLight.Helpers
{
    public enum BindingMode
    {
        Default = 0,
        OneTime = 1,
        OneWay = 2,
        TwoWay = 3,
        OneWayToSource = 4,
    }
}
