/*
 * Maps the hearing-aid form factor stored on the device onto one of the three descriptors in
 * DeviceList. Every RIC variant resolves to Retractable_RIC, every BTE and thin-tube variant to
 * Behind_The_Ear, and CIC to In_The_Ear. The getter reads storage again on each access. The setter
 * stores the chosen descriptor's FormFactor, so later reads come back as that same group.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Telriria.Helpers;
using Telriria.Models;

namespace Telriria.Providers
{
	public class HearingAidTypeProvider
	{
		/// <summary>
		/// Example: a stored Thin_Tube_HP selects the Behind_The_Ear descriptor. The lookup uses
		/// FirstOrDefault, so if that entry were removed from DeviceList the getter would return
		/// null.
		/// </summary>
		public static HAFormFactorDescriptor SelectedHearingAidType
		{
			get
			{
				switch (MyStorageManager.RetrieveHearingFormFactor())
				{
					case SdkManager.HearingAidType.Retractable_RIC:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Retractable_RIC);
					case SdkManager.HearingAidType.RIC:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Retractable_RIC);
					case SdkManager.HearingAidType.RIC_HP:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Retractable_RIC);
					case SdkManager.HearingAidType.RIC_R:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Retractable_RIC);
					case SdkManager.HearingAidType.Behind_The_Ear:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.BTE:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.BTE_Mini:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.Mini_BTE:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.Open_BTE:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.Thin_Tube_BTE:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.Thin_Tube:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.Thin_Tube_HP:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.Behind_The_Ear);
					case SdkManager.HearingAidType.In_The_Ear:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.In_The_Ear);
					case SdkManager.HearingAidType.CIC:
						return DeviceList.FirstOrDefault(x => x.FormFactor == SdkManager.HearingAidType.In_The_Ear);
					// Any stored value not listed above yields null, so callers must handle the
					// case where no descriptor is selected.
					default:
						return null;
				}
			}
			// Dereferences value, so assigning null throws NullReferenceException.
			set
			{
				MyStorageManager.SaveHearingAidFormFactor(value.FormFactor);
			}
		}

		/// <summary>
		/// The field is readonly, but the collection's contents can still change. The getter finds
		/// its result by matching FormFactor against these three entries.
		/// </summary>
		public static readonly ObservableCollection<HAFormFactorDescriptor> DeviceList = new ObservableCollection<HAFormFactorDescriptor>()
		{
			new HAFormFactorDescriptor()
			{
				NameKey = "SET_11",
				DescKey = "SET_12",
				FormFactor = SdkManager.HearingAidType.Retractable_RIC,
			},
			new HAFormFactorDescriptor()
			{
				NameKey = "SET_13",
				DescKey = "SET_14",
				FormFactor = SdkManager.HearingAidType.In_The_Ear,
			},
			new HAFormFactorDescriptor()
			{
				NameKey = "SET_15",
				DescKey = "SET_16",
				FormFactor = SdkManager.HearingAidType.Behind_The_Ear,
			},
		};
	}
}
