/*
 * Reads the tips model from the app's provider and indexes each group's tips by InfoId. It then
 * fills the inherited List with the requested group and signals PopulateListDidFinish.
 */
using Telriria.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telriria.ViewModels
{
    public class TipsViewModel : BaseTipsViewModel
    {
        /* EVENTS */
        public event Action PopulateListDidFinish;

        /* PROPERTIES */
        public Dictionary<string, ObservableCollection<Models.Tip>> TipsGroupDictionary = new Dictionary<string, ObservableCollection<Models.Tip>>();

        /* METHODS */
        public async void PopulateList(string groupId)
        {
            try
			{
                Models.TipsModel model = App.TipsProvider.Get();

                this.Log(model?.ToString());

                foreach (Models.Group group in model.GroupList)
				{
                    // Add throws on a duplicate InfoId, and also on a second call, because the
                    // dictionary is never cleared. The exception is logged below and List stays
                    // unchanged.
                    TipsGroupDictionary.Add(group.InfoId, new ObservableCollection<Models.Tip>(group.TipsList));
				}

                List.Clear();
                // An unknown groupId throws KeyNotFoundException after List was cleared, so the
                // list is left empty and the finish event is not raised.
                List.AddRange(TipsGroupDictionary[groupId]);
                PopulateListDidFinish?.Invoke();
            }
			catch(Exception ex)
			{
                this.Log(ex.ToString());
            }
        }
	}
}
