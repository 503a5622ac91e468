/*
 * Base for a modal screen that hosts child fragments in its own container, with a modal toolbar
 * and a close button. It tells the hosting activity, when that activity implements ModalInterface,
 * after its view is created and after it is destroyed. Back handling and the toolbar both depend
 * on the last child fragment. When that child is not an IBackHandler, or asks to hide back in the
 * modal, the up arrow is hidden, the close button is shown, and back pops from here.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Fragments;
using Telriria.ViewModels;
using Android.Views;
using Android.Widget;

namespace Telriria.Droid.Base
{
    public abstract class BaseHomeModalMainFragment : BaseMainFragment
    {
        protected ImageButton closeButton;

        ModalInterface modalInterface;

        protected override int LayoutResource { get { return Resource.Layout.base_modal_main_layout; } }
        protected override int ToolbarResource { get { return Resource.Id.toolbar_modal; } }
        public override int FragmentContainerLayoutId { get { return Resource.Id.base_modal_main_fragment_container; } }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // This is null when the activity does not implement ModalInterface, and the ?. calls
            // then skip the notifications.
            modalInterface = Activity as ModalInterface;
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            closeButton = view.FindViewById<ImageButton>(Resource.Id.modalClose);
            // Goes through the virtual CloseButtonAction, whose default runs the same back
            // handling as the system back key.
            closeButton.Click += (sender, e) =>
            {
                CloseButtonAction();
            };

            modalInterface?.OnModalCreated();
        }

        public virtual void CloseButtonAction()
        {
            OnBackPressed();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            modalInterface?.OnModalDestroyed();
        }

        public override bool OnBackPressed()
        {
            // In hide-back mode the press is consumed here and true is returned, so the base back
            // handling does not run.
            if (ShouldHideBack)
            {
                Pop(null, 0, true);
                return true;
            }

            return base.OnBackPressed();
        }

        /// <summary>
        /// True when there is no last fragment or it is not an IBackHandler, since the as-cast then
        /// gives null. It is also true when the fragment sets HideBackInModal.
        /// </summary>
        bool ShouldHideBack
        {
            get
            {
                var shouldBeOnModal = LastFragment as IBackHandler;
                return shouldBeOnModal == null || shouldBeOnModal.HideBackInModal;
            }
        }


        protected override void InitActionBar()
        {
            base.InitActionBar();
            if (ShouldHideBack)
            {
                ActionBar?.SetDisplayShowHomeEnabled(false);
                ActionBar?.SetDisplayHomeAsUpEnabled(false);
            }

            // The close button and the up arrow are shown one at a time. Invisible, rather than
            // Gone, keeps the close button's space in the toolbar layout.
            if (ShouldHideBack)
            {
                closeButton.Visibility = ViewStates.Visible;
            }
            else
            {
                closeButton.Visibility = ViewStates.Invisible;
            }
        }
    }
}
