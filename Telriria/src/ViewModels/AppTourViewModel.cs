/*
 * Drives the app tour pager. The constructor copies the tour pages from AppTourProvider into List,
 * stores the tour's visibility as false through MyStorageManager and sends a view-state event for
 * the first page. Each time the view changes currentItemPosition, another view-state event is
 * sent, and GetStateParameters gives it the title of the current page. Animation builds the
 * animator for one page, and SendActionClose reports the skip action with the current page's
 * title.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;

namespace Telriria.ViewModels
{
    public class AppTourViewModel : MyBaseViewModel
    {
        /// <summary>
        /// This backing field is public, so writing it directly skips the tracking that the
        /// currentItemPosition setter does.
        /// </summary>
        public int _currentItemPosition = 0;

        public ObservableRangeCollection<AppTourDetailModel> List = new ObservableRangeCollection<AppTourDetailModel>();

        NavigationDescriptor navigationDescriptor = new NavigationDescriptor
        {
            Destination = "app_tour",
        };

        public string SkipButtonTitle => LabelProvider.Get("APT_13");

        public int currentItemPosition
        {
            get => _currentItemPosition;
            set
            {
                // Tracking is sent only on a real change, so setting the same page twice reports
                // it once.
                if (value != _currentItemPosition)
                {
                    _currentItemPosition = value;
                    SendViewStateTrack(navigationDescriptor);
                }
            }
        }

        public AppTourViewModel()
        {
            // If either the provider instance or its result is null, List stays empty and nothing
            // throws.
            var appTourList = AppTourProvider.Instance?.Get()?.List;
            if (appTourList != null)
            {
                List.AddRange(appTourList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            }

            MyStorageManager.SetVisibilityAppTour(false);

            Initialize();
        }

        public void Initialize()
        {
            SendViewStateTrack(navigationDescriptor);
        }

        public override string[] GetStateParameters()
        {
            // This guards the index, so an empty tour at position 0 returns null instead of
            // throwing.
            if (List.Count > currentItemPosition)
            {
                return new string[] { List[currentItemPosition].Title };
            }
            return null;
        }

        public override void SendViewStateTrack(NavigationDescriptor navigationDescriptor)
        {
            base.SendViewStateTrack(navigationDescriptor);
        }
     

        /// <summary>
        /// indexPage must be a valid index into List. A page with a null Icon gets an empty string
        /// instead.
        /// </summary>
        public AnimatorDescriptor Animation(int indexPage)
        {
            AnimatorDescriptor animator = null;
            // Set App Tour Animation here
            var icon = List[indexPage].Icon ?? "";
            var velocity = List[indexPage].Velocity;
            animator = new AnimatorDescriptor(icon, velocity);
            return animator;
        }
        internal void SendActionClose()
        {
            var action = AdobeAnalytics.Action.App_Tour_Skip;

            // Uses the title of the current page, or null when the tour list is empty.
            action.Track(NavigationViewModel?.NavigationStack?.LastOrDefault(), null, List.ElementAtOrDefault(currentItemPosition)?.Title);
        }
    }

}
