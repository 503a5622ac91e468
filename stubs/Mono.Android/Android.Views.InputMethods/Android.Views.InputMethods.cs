// Stand-in for Android.Views.InputMethods (Mono.Android): the keyboard action ids an editor action carries.
namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
    }
}
