/*
 * Loads a menu collection from the staticNavigation folder under the cross-region and
 * cross-country base path and decides how each item is shown. TestReachability builds a list of
 * state tokens from the paired device, the saved account or fitting date, and the number of
 * countries and languages. It matches the item's ShowOnlyWhen against that list, then IsVisible
 * consults the app configuration. Type must be set for IsVisible to pick the settings or services
 * key mapping.
 */
using System.Collections.Generic;
using System.Linq;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using SettingsProviderLib;

namespace Telriria.Providers
{
	public class StaticNavigationProvider : BaseNotLocalizedProvider<MenuItemCollection>
	{
		private static readonly string FOLDER_NAME = App.RegionCrossBasePath + "/" + App.CountryCrossBasePath + "/staticNavigation";
		public StaticNavigationType Type { get; set; }

		public StaticNavigationProvider(string fileName) : base(FOLDER_NAME, fileName){}

		public MenuItem Get(string typeId)
		{
			if (typeId != null && Model.Items.ContainsKey(typeId))
				return Model.Items[typeId];
			return null;
		}

		public MenuItemVisibility TestReachability(MenuItem mi)
		{
			// Always is added first, so items marked Always are reachable in every state.
			List<MenuItemVisivility> reachabilityTokens = new List<MenuItemVisivility> { MenuItemVisivility.Always };
			if (SdkManager.SDKManager.Instance.PairedDevice == null)
			{
				reachabilityTokens.Add(MenuItemVisivility.NeverPaired);
				reachabilityTokens.Add(MenuItemVisivility.UndefinedHearingAidType);
			}
			else
			{
				if (SdkManager.SDKManager.Instance.PairedDevice.Info.HearingAidType == SdkManager.HearingAidType.None)
					reachabilityTokens.Add(MenuItemVisivility.UndefinedHearingAidType);
				reachabilityTokens.Add(MenuItemVisivility.Paired);
				if (SdkManager.SDKManager.Instance.PairedDevice.IsRfuEnabled)
					reachabilityTokens.Add(MenuItemVisivility.RfuEnabled);
			}
			// Year 1 is the year of default(DateTime), so any other fitting date counts as saved,
			// even with no stored account.
			if (MyStorageManager.RetrieveAccount() != null || MyStorageManager.GetFittingDate().Year != 1)
				reachabilityTokens.Add(MenuItemVisivility.AccountSaved);
			else
				reachabilityTokens.Add(MenuItemVisivility.AccountNotSaved);

			var countries = App.LanguageCodeProvider.GetModelCountries();
			// The token is added when there is more than one country, or when the single country
			// offers more than one language.
			if (countries.Count > 0)
			{
				if (countries.Count > 1 || App.LanguageCodeProvider.GetLanguagesForCountry(countries[0]).Count > 1)
				{
					reachabilityTokens.Add(MenuItemVisivility.HasMultiLanguages);
				}
			}

			// The item's token decides reachability and configuration decides visibility. For
			// example, a Paired item with no device is Unreacheable whatever the configuration. A
			// reachable item hidden by configuration is SwitchedOff.
			bool reached = reachabilityTokens.Contains(mi.ShowOnlyWhen);
			bool visible = IsVisible(mi);
			if (reached && visible) return MenuItemVisibility.Visible;
			else if (reached) return MenuItemVisibility.SwitchedOff;
			return MenuItemVisibility.Unreacheable;
		}

		private bool IsVisible(MenuItem item)
		{
			// If Type is neither navigation kind, the key stays AppConfigurationItemKeyUnknown,
			// and the result depends on how IsHidden treats that key.
			var configKey = AppConfigurationItemKey.AppConfigurationItemKeyUnknown;
			switch (Type)
			{
				case StaticNavigationType.SettingsNavigation:
					configKey = MenuItemTypeIdConstant.ToSettingConfKey(item.TypeId);
					break;
				case StaticNavigationType.ServicesNavigation:
					configKey = MenuItemTypeIdConstant.ToServicesConfKey(item.TypeId);
					break;
			}
			return !AppConfigurationProvider.Instance.IsHidden(configKey);
		}

		/// <summary>
		/// Checks AllEntryPoints, a different collection from the Items dictionary that Get uses.
		/// </summary>
		public bool ContainsKey(string key) 
		{
			return Model.AllEntryPoints.Contains(key);
		}
	}
}
