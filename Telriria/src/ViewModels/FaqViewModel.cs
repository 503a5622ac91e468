/*
 * Loads the FAQ items from the app's FAQ provider into an observable collection, starting from the
 * constructor, and reports the outcome through events. FaqListDidFinish follows a load, and
 * FaqListEmpty carries the placeholder text when nothing was loaded or the load failed.
 * ShouldPresentNetworkErrorAlert follows a failure.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.Providers;

namespace Telriria.ViewModels
{
    public class FaqViewModel : MyBaseViewModel
    {
        #region Events

        public event Action FaqListDidFinish;
        public event Action<string> FaqListEmpty;
        #endregion

        #region Fields

        /// <summary>
        /// The load clears and refills this same instance rather than replacing it.
        /// </summary>
        private ObservableRangeCollection<FaqItem> _FaqList = new ObservableRangeCollection<FaqItem>();

        #endregion

        public FaqViewModel()
        {
            Title = LabelProvider.Get("SER_35");
            getFaqList();
        }

        
        public string Placeholder => LabelProvider.Get("SER_36");

        public event Action<string, string> ShouldPresentNetworkErrorAlert;

        public ObservableRangeCollection<FaqItem> FaqList
        {
            get => _FaqList;
            set => _FaqList = value;
        }

        private async void getFaqList()
        {
            try
            {
                // The list comes from the provider synchronously; any exception, including a null
                // result, ends in the error branch.
                // Let the constructor return so views can subscribe to the events first.
                await Task.Yield();
                FaqList faqItem = App.FaqsProvider.Get();
                FaqList.Clear();
                FaqList.AddRange(faqItem.Faqs);
                // Finish is raised before the empty check, so an empty list produces both events,
                // in that order.
                FaqListDidFinish?.Invoke();
                if (FaqList.Count < 1)
                    FaqListEmpty?.Invoke(Placeholder);
            }
            catch (Exception e)
            {
                Console.WriteLine("Network error " + e);
                ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15"), LabelProvider.Get("AL_16"));
                FaqListEmpty?.Invoke(Placeholder);
            }
        }
    }
}
