/*
 * Internal contract for objects that can show a toast message string.
 */
namespace Telriria.Droid.Base
{
    interface IToastHandlerHolder
    {
        void ShowToast(string message);
    }
}
