using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Telriria.Droid.Helpers
{
    ///<summary>
    ///This dialog fragment is meant to ilustrate the use of the NumberPicker control.
    ///</summary>
    public class GenericPickerDialogFragment : DialogFragment, NumberPicker.IOnValueChangeListener
    {
        /// <summary>
        /// The Android Context the picker was made for; only stored.
        /// </summary>
        private readonly Android.Content.Context _context;
        private readonly int _min;
        private readonly int _max;
        private readonly int _current;
        private readonly NumberPicker.IOnValueChangeListener _listener;

        /// <summary>
        /// Constructor that lets set 
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="min">Minimum range value</param>
        /// <param name="max">Maximum range value</param>
        /// <param name="current">Prefered value during the initial view</param>
        /// <param name="listener">Value change handler</param>
        public GenericPickerDialogFragment(Android.Content.Context context, int min, int max, int current, NumberPicker.IOnValueChangeListener listener)
        {
            _context = context;
            _min = min;
            _max = max;
            _current = current;
            _listener = listener;
            var args = new Bundle();
            args.PutInt("min", min);
            args.PutInt("max", max);
            args.PutInt("current", current);
            Arguments = args;
        }

        /// <summary>
        /// Used by the system when the fragment is re-created; the range is read from Arguments.
        /// </summary>
        public GenericPickerDialogFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Layout and view ids are compiled resource ids; they must match the current generated
            // resource table.
            var view = inflater.Inflate(2131427388, null);
            NumberPicker np = view.FindViewById<NumberPicker>(2131231137);
            var args = Arguments ?? new Bundle();
            np.MaxValue = args.GetInt("max", _max);
            np.MinValue = args.GetInt("min", _min);
            // The bounds are set before Value so NumberPicker can clamp the value to the range.
            np.Value = args.GetInt("current", _current);
            np.SetOnValueChangedListener(_listener);

            // This builder is never shown or returned; the dialog displays only the inflated view,
            // without this title or buttons.
            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle("Generic Picker");
            builder.SetView(view);
            builder.SetNegativeButton("Cancel", (s, a) => { });
            builder.SetPositiveButton("Ok", (s, a) => { });
            return view;
        }

        /// <summary>
        /// Takes effect only if this fragment is passed as its own listener.
        /// </summary>
        public void OnValueChange(NumberPicker picker, int oldVal, int newVal)
        {
            Toast.MakeText(this.Activity, string.Format("Value changed from: {0} to {1}", oldVal, newVal), ToastLength.Short).Show();
        }
    }
}
