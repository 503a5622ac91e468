/*
 * Shows the hearing aids' daily usage on a circular progress view, with a battery readout, by
 * binding view-model properties to the views once the view exists. Changes to hours and percent
 * are forwarded to the circular view on the UI thread, and HasLeftOrRight decides whether the
 * battery widgets are shown at all. Tapping the battery icon plays a swap animation: the title and
 * small value shrink, the large value slides in, and two seconds later the sequence reverses. The
 * isAnimationFinished flag and the small value's alpha together keep a second tap from starting
 * while a cycle is still running.
 */
using System;
using System.Threading.Tasks;
using Telriria.Droid.Base;
using Telriria.Droid.Views;
using Telriria.ViewModels.HomePage;
using Android.Animation;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.Home
{
    public class HearingAidUsageFragment : BaseFragment<HearingAidUsageViewModel>
    {
        CircularView circular;
        ImageView battery_icon;
        TextView battery_value;
        TextView battery_value_large;

        /// <summary>
        /// Click guard: set to false when a tap starts the animation and back to true after the
        /// two-second wait, so taps in between are ignored.
        /// </summary>
        bool isAnimationFinished = true;

        protected override int LayoutResource => Resource.Layout.layoutFragmentUsage;

        public static HearingAidUsageFragment NewInstance() => new HearingAidUsageFragment { Arguments = new Android.OS.Bundle() };

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Runs before any binding is added, so the OneTime bindings below read whatever values
            // Init leaves in place.
            Vm.Init();

            var title = view.FindViewById<TextView>(Resource.Id.section_label);
            circular = view.FindViewById<CircularView>(Resource.Id.circular);
            battery_icon = view.FindViewById<ImageView>(Resource.Id.battery_icon);
            battery_value = view.FindViewById<TextView>(Resource.Id.battery_value);
            battery_value_large = view.FindViewById<TextView>(Resource.Id.battery_value_large);
            var progressDescription = view.FindViewById<TextView>(Resource.Id.description_progress);

            // OneTime reads the title once; the HTML string is converted to formatted text for
            // TextFormatted.
            AddBinding(() => Vm.LabelTitle, title, () => title.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.LabelProgressDescription, progressDescription, () => progressDescription.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            // Copied once, so later changes to HoursPercentMax don't reach the circular view's
            // maximum.
            AddBinding(() => Vm.HoursPercentMax, () => circular.maxProgress, BindingMode.OneTime);
            AddBinding(() => Vm.LabelHoursToday, circular, () => circular.Description, BindingMode.OneWay);
            // IsFull drives both the view's selected state here and its IsFull property on the
            // next line.
            AddBinding(() => Vm.IsFull, circular, () => circular.Selected, BindingMode.OneWay);
            AddBinding(() => Vm.IsFull, () => circular.IsFull, BindingMode.OneWay);
            
            // These callbacks don't write to a view property directly; each handler posts its work
            // to the UI thread itself.
            AddBinding(() => Vm.HoursPercent).WhenSourceChanges(OnHoursPercentUpdated);
            AddBinding(() => Vm.Hours).WhenSourceChanges(OnHoursUpdated);

            AddBinding(() => Vm.HasLeftOrRight).WhenSourceChanges(HasOneRechargeable);

            // Appends a percent sign, so a LowerPercentage of 40 shows as "40%".
            AddBinding(() => Vm.LowerPercentage).WhenSourceChanges(() =>
            {
                battery_value.Text = Vm.LowerPercentage + "%";
            });
            AddBinding(() => Vm.TextBothPrecentage, () => battery_value_large.Text);

            battery_icon.Click += async (sender, e) =>
            {
                // Starts only when no cycle is running and the small value is fully visible;
                // HasOneRechargeable sets that alpha to 1.
                if (isAnimationFinished && battery_value.Alpha == 1f)
                {
                    isAnimationFinished = false;
                    battery_value_large.Visibility = ViewStates.Visible;
                    // Puts the large value half its width to the left so it can slide back to 0,
                    // e.g. a width of 120 starts it at -60.
                    battery_value_large.TranslationX = -(battery_value_large.Width / 2);

                    // Shrinks from full size to nothing around the centre, after 300 ms, over 200
                    // ms; FillAfter keeps the view shrunk when it ends.
                    ScaleAnimation animation = new ScaleAnimation(1, 0, 1, 0, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                    animation.Duration = 200;
                    animation.StartOffset = 300;
                    animation.FillAfter = true;

                    // The icon dims to 0.2 over 300 ms, then the single reverse repeat brings it
                    // back, a 600 ms blink.
                    ObjectAnimator anim = ObjectAnimator.OfFloat(battery_icon, "alpha", 0.2f);
                    anim.RepeatMode = ValueAnimatorRepeatMode.Reverse;
                    anim.RepeatCount = 1;
                    anim.SetDuration(300);
                    anim.Start();

                    // Fades the small value out on the same 300 ms delay as the scale;
                    // SetListener(null) drops any listener left on the view's animator.
                    battery_value.Animate().Alpha(0f).SetStartDelay(300).SetDuration(200).SetListener(null);
                    title.StartAnimation(animation);
                    battery_value.StartAnimation(animation);
                    // The large value slides to 0 and fades in from 400 ms, with a slight
                    // overshoot.
                    battery_value_large.Animate().TranslationX(0f).Alpha(1f).SetStartDelay(400).
                        SetInterpolator(new OvershootInterpolator(0.8f)).SetDuration(200).SetListener(null);

                    // The flag is cleared before the reverse starts; the alpha check on
                    // battery_value still blocks a new tap until its fade-in reaches 1.
                    await Task.Delay(2000);
                    isAnimationFinished = true;
                    
                    // Mirror of the first scale: grows from 0 back to full size after a 500 ms
                    // delay.
                    ScaleAnimation animation2 = new ScaleAnimation(0, 1, 0, 1, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                    animation2.Duration = 200;
                    animation2.StartOffset = 500;
                    animation2.FillAfter = true;

                    // The battery views are reversed only while HasLeftOrRight holds; otherwise
                    // HasOneRechargeable has already cleared and hidden them.
                    if (Vm.HasLeftOrRight)
                    {
                        battery_value_large.Animate().TranslationX(-(battery_value_large.Width / 2)).Alpha(0f).SetDuration(200).SetListener(null);

                        battery_value.Animate().Alpha(1f).SetStartDelay(500).SetDuration(200).SetListener(null);
                        battery_value.StartAnimation(animation2);
                    }

                    // The title was shrunk unconditionally, so it is always restored.
                    title.StartAnimation(animation2);
                }
            };
        }

        /// <summary>
        /// Shows or hides the three battery views depending on HasLeftOrRight, resetting alphas to
        /// the state the click handler expects at rest.
        /// </summary>
        void HasOneRechargeable()
        {
            Activity.RunOnUiThread(() =>
            {
                if (Vm.HasLeftOrRight)
                {
                    battery_icon.Visibility = ViewStates.Visible;
                    battery_value.Visibility = ViewStates.Visible;
                    // Invisible rather than Gone, so the large value keeps a measured width for
                    // the TranslationX the click handler computes from Width.
                    battery_value_large.Visibility = ViewStates.Invisible;
                    battery_value.Alpha = 1;
                    battery_value_large.Alpha = 0;
                }
                else
                {
                    // Clears running and FillAfter animations before hiding, so no shrunk state
                    // stays attached to the views.
                    battery_value.ClearAnimation();
                    battery_value_large.ClearAnimation();
                    battery_icon.Visibility = ViewStates.Gone;
                    battery_value.Visibility = ViewStates.Gone;
                    battery_value_large.Visibility = ViewStates.Gone;
                }
            });
        }

        void OnHoursPercentUpdated()
        {
            Activity.RunOnUiThread(() =>
            {
                // Forwards the new percent to the circular view on the UI thread.
                circular.updateHour(Vm.HoursPercent);
            });
        }
        
        void OnHoursUpdated()
        {
            Activity.RunOnUiThread(() =>
            {
                // Forwards the new hour count to the circular view on the UI thread.
                circular.hoursPercentUpdate(Vm.Hours);
            });
        }
    }
}
