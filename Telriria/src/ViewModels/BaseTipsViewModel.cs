/*
 * Gives tip view models one shared observable list of dialog models for views to bind to.
 */
using MvvmHelpers;
using Telriria.Helpers;
using System.Collections.Generic;

namespace Telriria.ViewModels
{
    public class BaseTipsViewModel : MyBaseViewModel
    {
		public ObservableRangeCollection<IDialogModel> List = new ObservableRangeCollection<IDialogModel>();
	}
}
