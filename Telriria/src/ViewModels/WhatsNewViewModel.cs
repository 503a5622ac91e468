/*
 * Backs a what's-new screen whose items come from WhatsNew.WhatsNewList when constructed.
 * Initialize records the shown time in the saved state and sends a view-state track, and each
 * later change of the current position sends another. GetStateParameters gives the current item's
 * title for those tracks, and UpdateStatusToComplete marks the saved state as completed.
 */
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.Providers;
using Newtonsoft.Json;
using SdkManager;
using Telriria.NavigationModel;
using System.Collections.Generic;
using System.Net.Http;

namespace Telriria.ViewModels
{
    using NavigationViewModel = Telriria.NavigationModel.NavigationViewModel;

    public class WhatsNewViewModel : MyBaseViewModel
    {
        public List<WhatsNewModel> List;

        NavigationDescriptor navigationDescriptor = new NavigationDescriptor()
        {
            Destination = MenuItemTypeIdConstant.WhatsNew
        };

        public int _currentItemPosition;
        public int currentItemPosition
        {
            get { return _currentItemPosition; }
            set
            {
                // Tracks only on a real change, so setting the same position again sends nothing.
                if (value != _currentItemPosition)
                {
                    _currentItemPosition = value;
                    SendViewStateTrack(navigationDescriptor);
                }
            }
        }

        public void Initialize()
        {
            WhatsNew.SavedWhatsNew.UpdateShownTime();
            SendViewStateTrack(navigationDescriptor);
        }

        public WhatsNewViewModel()
        {
            List = WhatsNew.WhatsNewList;
        }


        public void UpdateStatusToComplete()
        {
            WhatsNew.SavedWhatsNew.SetCompleted();
        }

        #region trackings

        public override string[] GetStateParameters()
        {
            // A null list or an out-of-range position gives null: with three items, position 3
            // returns null, while position 2 returns the third item's title.
            if (List?.Count > currentItemPosition)
                return new[] { List[currentItemPosition].Title };
            else
                return null;
        }

        public override void SendViewStateTrack(NavigationDescriptor navigationDescriptor)
        {
            base.SendViewStateTrack(navigationDescriptor);
        }
        #endregion
    }
}
