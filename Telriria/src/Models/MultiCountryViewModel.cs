/*
 * View model for a country and language picker flow. Its screen is chosen by the destination of
 * the last navigation stack entry (PageType), and every text, image, visibility and action
 * switches on that value. Picks are held as temporary values on MultiCountryManager.Instance: list
 * pages write them and pop back home, where Continue is enabled once both exist. Continue opens a
 * confirm alert, ConfirmAndSet moves to the loading page, and CheckDownloadState applies the
 * preference and then follows AssetDownloadHelper's download state to a success, privacy or
 * failure page. The view supplies the Action callbacks this class invokes.
 */
using AnalyticsFacade = Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.LogTracker;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading.Tasks;

namespace Telriria.Models
{
	public class MultiCountryViewModel : MyBaseViewModel
	{
		/// <summary>
		/// Callbacks assigned by the view; each is invoked with ?. so an unassigned one is skipped.
		/// </summary>
		public Action ReloadTable;
		public Action DismissAlert;
		public Action BackToCountryHome;
		public Action DismissAction;

		public Action HideLoader;

		public Action RestartApp;

		/// <summary>
		/// Tags handed to PopTo so the navigator can find the home page to return to, from the
		/// failure page and from the list pages respectively.
		/// </summary>
		public object TryAgainPopTagView { get; set; }
		public object MCHomeTagView { get; set; }

		/// <summary>
		/// Kept so the previous download-state watcher can be detached before a new one is attached
		/// or once a final state arrives.
		/// </summary>
		private Binding<AssetDownloadHelper.AssetDownloadState, AssetDownloadHelper.AssetDownloadState> DownloadStateBinding;

		private bool _IsContinueButtonEnabled;
		private StateButton _StateButtonCountry;
		private StateButton _StateButtonLanguage;

		public string CheckImageName = "ic_check_1";

		private readonly List<Binding> bindings = new List<Binding>();

		public MultiCountryViewModel()
		{
		}

		/// <summary>
		/// Sets the title first, then on the home pages reloads the languages of the temporary
		/// country before computing the button states, so the language button reflects that list.
		/// </summary>
		public void Init()
		{
			UpdateTitle();

			if (PageType.Equals("multi_country_home_onboarding") || PageType.Equals("multi_country_home_from_settings"))
			{
				if (MultiCountryManager.Instance.TMPCountrySelected != null)
				{
					MultiCountryManager.Instance.CurrentCountryLanguages = App.LanguageCodeProvider.GetLanguagesForCountry(MultiCountryManager.Instance.TMPCountrySelected);
				}

				UpdateButtonsStates();
			}

		}
		/// <summary>
		/// Null when the stack is empty; switch expressions below then fall to their default arm.
		/// </summary>
		public string PageType => NavigationViewModel?.NavigationStack?.LastOrDefault()?.Destination;

		/// <summary>
		/// The two home pages answer directly; any other page reads the last parameter of its stack
		/// entry as a bool, which the GoTo override always supplies, and falls back to false if it
		/// is missing or not a bool.
		/// </summary>
		public bool IsFromOnBoarding
		{
			get
			{
				if(PageType.Equals("multi_country_home_onboarding"))
				{
					return true;
				}else if(PageType.Equals("multi_country_home_from_settings"))
				{
					return false;
				}
				else
					return (NavigationViewModel.NavigationStack?.LastOrDefault()?.Parameters?.LastOrDefault() as bool?) ?? false;
			}
		}

		public string HomeTitleString => LabelProvider.Get("MC_01");
		public string CountryFirstString => LabelProvider.Get("MC_03");
		public string LanguageFirstString => LabelProvider.Get("MC_05");

		public string CountrySecondString
		{
			get
			{
				if (MultiCountryManager.Instance.TMPCountrySelected != null)
					return LabelProvider.Get(MultiCountryManager.Instance.TMPCountrySelected.Name);

				return LabelProvider.Get("MC_04");
			}
		}

		public string LanguageSecondString
		{
			get
			{
				if (MultiCountryManager.Instance.TMPLanguageSelected != null)
					return LabelProvider.Get(MultiCountryManager.Instance.TMPLanguageSelected.Name);

				return LabelProvider.Get("MC_06");
			}
		}

		public string CurrentCountryFlag
		{
			get
			{
				// Read only while a country is chosen; the flag comes from the Image.Image_name of
				// the temporary country.
				return MultiCountryManager.Instance.TMPCountrySelected.Image.Image_name;

			}
		}

		public string ListTitleString
		{
			get
			{
				return PageType switch
				{
					"multi_country_list" => LabelProvider.Get("MC_08"),
					"multi_country_language_list" => LabelProvider.Get("MC_09"),
					_ => null,
				};
			}

		}

		public string TitleString => LabelProvider.Get("MC_01");

		public string TitleTextString
		{
			get
			{
				return PageType switch
				{
					"multi_country_home_onboarding" => LabelProvider.Get("MC_02"),
					"multi_country_home_from_settings" => LabelProvider.Get("MC_22"),
					"multi_country_loading" => LabelProvider.Get("MC_14"),
					"multi_country_failed" => LabelProvider.Get("MC_16"),
					"multi_country_language_set" => LabelProvider.Get("MC_19"),
					_ => null,
				};
			}
		}

		public string SubtitleTextString
		{
			get
			{
				return PageType switch
				{
					"multi_country_loading" => LabelProvider.Get("MC_15"),
					"multi_country_failed" => LabelProvider.Get("MC_17"),
					"multi_country_language_set" => LabelProvider.Get("MC_20"),
					_ => null,
				};
			}
		}

		public string ButtonTextString
		{
			get
			{
				
				return PageType switch
				{
					"multi_country_home_onboarding" or "multi_country_home_from_settings" => LabelProvider.Get("MC_07"),
					"multi_country_failed" => LabelProvider.Get("MC_18"),
					"multi_country_language_set" => LabelProvider.Get("MC_21"),
					_ => null,
				};
			}
		}

		public string TopBarTitleString { get { return LabelProvider.Get("MC_01"); } }

		public string TitleTextAlert
		{
			get
			{
				return LabelProvider.Get("MC_10");
			}
		}
		public string BodyTextAlert
		{
			get
			{
				// Selected names are themselves label keys, so they go through LabelProvider
				// before being wrapped in strong tags.
				string MC_11 = LabelProvider.Get("MC_11");

				string selectedCountry = "<strong>" + LabelProvider.Get(MultiCountryManager.Instance.TMPCountrySelected.Name) + "</strong>";
				
				string selectedLanguage = "<strong>" + LabelProvider.Get(MultiCountryManager.Instance.TMPLanguageSelected.Name)  + "</strong>";

				// Each pattern allows one optional character on each side of the word, so
				// "<country>" and "</Country>" are both replaced. Given the text "Switch to
				// <country>", the result is "Switch to <strong>" plus the country label plus
				// "</strong>".
				MC_11 = Regex.Replace(MC_11, "<.?country.?>", selectedCountry, RegexOptions.IgnoreCase);
				MC_11 = Regex.Replace(MC_11, "<.?language.?>", selectedLanguage, RegexOptions.IgnoreCase);

				return MC_11;
			}
		}

		public string ButtonTextCancelAlert
		{
			get
			{
				return LabelProvider.Get("MC_12");
			}
		}
		public string ButtonTextConfirmAlert
		{
			get
			{
				return LabelProvider.Get("MC_13");
			}
		}

		public bool IsContinueButtonEnabled
		{
			get => _IsContinueButtonEnabled;
			set => Set(() => IsContinueButtonEnabled, ref _IsContinueButtonEnabled, value);
		}

		public StateButton StateButtonCountry
		{
			get => _StateButtonCountry;
			set => Set(() => StateButtonCountry, ref _StateButtonCountry, value);
		}

		public StateButton StateButtonLanguage
		{
			get => _StateButtonLanguage;
			set => Set(() => StateButtonLanguage, ref _StateButtonLanguage, value);
		}

		public bool IsFlagImageViewHidden
		{
			get
			{
				return PageType switch
				{
					"multi_country_list" => false,
					"multi_country_language_list" => true,
					_ => true,
				};
			}
		}

		public string ArrowImageName => "ic_next_1";
		public string CloseButtonImage => "ic_dismiss";

		public AnimatorDescriptor Animation
		{
			get
			{
				// A new descriptor is built on every read: the loading page loops a wave animation
				// lasting 8.0, and the success page plays once over 1.8.
				return PageType switch
				{
					"multi_country_loading" => new MC_AnimationType("animation_waves_color_", 8.0, AnimatorDescriptor.AnimationTypes.Infinite),
					"multi_country_language_set" => new MC_AnimationType("animation_success_", 1.8, AnimatorDescriptor.AnimationTypes.Standard),
					_ => null,
				};
			}
		}

		public string ImageResource
		{
			get
			{
				return PageType switch
				{
					"multi_country_home_onboarding" or "multi_country_home_from_settings" => "illustration_country",
					"multi_country_failed" => "image_error",
					_ => null,
				};
			}
		}

		#region States

		public override void SendViewStateTrack(NavigationDescriptor navigationDescriptor)
		{
			base.SendViewStateTrack(navigationDescriptor);
		}

		/// <summary>
		/// List pages report fixed state names for tracking; all other pages use the base
		/// parameters.
		/// </summary>
		public override string[] GetStateParameters()
		{

			return PageType switch
			{
				"multi_country_list" => new[] { "Country Selection" },
				"multi_country_language_list" => new[] { "Language Selection" },
				_ => base.GetStateParameters(),
			};
		}

		#endregion
		public bool TopBarVisibility
		{
			get
			{
				// List pages always show the bar and result pages always hide it; the home pages
				// show it only when not reached from onboarding.
				return PageType switch
				{
					"multi_country_language_list" or "multi_country_list" => true,
					"multi_country_language_set" or "multi_country_loading" or "multi_country_failed" => false,
					_ => !IsFromOnBoarding,
				};
			}
		}
		public bool showCloseHideBack
		{
			get
			{
				if (PageType == "multi_country_language_list" || PageType == "multi_country_list")
				{
					return false;
				}

				return true;
			}
		}
		
		public string GetItemIdSelected
		{
			get
			{
				return PageType switch
				{
					"multi_country_list" => MultiCountryManager.Instance.TMPCountrySelected.Id,
					"multi_country_language_list" => MultiCountryManager.Instance.TMPLanguageSelected.Id,
					_ => null
				};
			}
		}


		//PageType Map
		void UpdateTitle()
		{

			switch (this.PageType)
			{
				case "multi_country_home_onboarding":
				case "multi_country_home_from_settings":
				{
					Title = LabelProvider.Get("MC_01");
					break;
				}
				case "multi_country_list":
				{
					Title = LabelProvider.Get("MC_08");
					break;
				}
				case "multi_country_language_list":
				{
					Title = LabelProvider.Get("MC_09");
					break;
				}
			}
		}

		/// <summary>
		/// Only the home pages have these buttons. With no country, country is Enabled, language
		/// Disabled and Continue off. With a country but no language, they are Selected, Enabled
		/// and off. With both, they are Selected, Selected and on.
		/// </summary>
		public void UpdateButtonsStates()
		{
			switch (this.PageType)
			{
				case "multi_country_home_onboarding":
				case "multi_country_home_from_settings":
					{
						IsContinueButtonEnabled = true;
						StateButtonCountry = StateButton.Enabled;
						StateButtonLanguage = StateButton.Enabled;

						if (MultiCountryManager.Instance.TMPCountrySelected != null)
						{
							StateButtonCountry = StateButton.Selected;
							if(MultiCountryManager.Instance.TMPLanguageSelected != null)
							{
								StateButtonLanguage = StateButton.Selected;
							}
							else
							{
								StateButtonLanguage = StateButton.Enabled;
							}
						}
						else
						{
							StateButtonCountry = StateButton.Enabled;
							StateButtonLanguage = StateButton.Disabled;
						}

						if(MultiCountryManager.Instance.TMPCountrySelected == null || MultiCountryManager.Instance.TMPLanguageSelected == null)
						{
							IsContinueButtonEnabled = false;
						}

						break;
					}
			}
		}

		public void AlertCloseTapped()
		{
			DismissAlert?.Invoke();
		}

		/// <summary>
		/// Onboarding keeps the loading page in the pushed flow, while the settings path shows it
		/// modally.
		/// </summary>
		public void ConfirmAndSet()
		{
			DismissAlert?.Invoke();
			
			AnalyticsFacade.Action.MultiCountryChangeCountryConfirmSelection.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());

			NavigationType navigationType = IsFromOnBoarding ? NavigationType.Push : NavigationType.Modal;

			GoTo("multi_country_loading", navigationType);
		}

		/// <summary>
		/// When not auto-committing, pending uploads are flushed before the preference is set. The
		/// returned bool decides between the download wait and the failure page.
		/// </summary>
		private async Task<bool> SetPreference(bool shouldAutoCommit)
		{
			if (!shouldAutoCommit)
				await Uploader.FlushAsync(true);

			return App.LanguageCodeProvider.SetLanguagePreference(MultiCountryManager.Instance.TMPCountrySelected, MultiCountryManager.Instance.TMPLanguageSelected, shouldAutoCommit);
		}

		public void AlertCancelTapped()
		{
			AnalyticsFacade.Action.MultiCountryChangeCountryCancelSelection.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
			DismissAlert?.Invoke();
		}

		public void GoToCountryList()
		{
			GoTo("multi_country_list");
			AnalyticsFacade.Action.MultiCountryChangeCountry.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
		}

		public void GoToLanguageList()
		{
			AnalyticsFacade.Action.MultiCountryChangeLanguage.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
			GoTo("multi_country_language_list");
		}

		public void Continue_Button_tapped()
		{
			switch (this.PageType)
			{
				case "multi_country_home_from_settings":
				case "multi_country_home_onboarding":
				{
					GoTo("multi_country_confirm_alert");
					break;
				}
				default:
					break;
			}
		}

		/// <summary>
		/// On failure, onboarding pops back to its home page to retry and settings dismisses the
		/// flow; on success the app is restarted.
		/// </summary>
		public void MC_FailedAndSuccessBottomButtonTapped()
		{
			switch (this.PageType)
			{
				case "multi_country_failed":
				{
					AnalyticsFacade.Action.MultiCountryChangeCountryRetryApply.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());

					if (IsFromOnBoarding)
					{
						// Inside this branch IsFromOnBoarding is true, so this always picks the
						// onboarding home page.
						var popTo = IsFromOnBoarding ? "multi_country_home_onboarding" : "multi_country_home_from_settings";
						PopTo(popTo, TryAgainPopTagView);
					}
					else
						DismissAction?.Invoke();
					break;
				}
				case "multi_country_language_set":
				{
					AnalyticsFacade.Action.MultiCountryChangeCountryApplySuccessfull.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());

					RestartApp?.Invoke();
					break;
				}
				default:
					break;
			}
		}
		/// <summary>
		/// Every page except the success page dismisses the flow; after a successful change,
		/// closing restarts the app instead.
		/// </summary>
		public void CloseButton_tapped()
		{

			switch (this.PageType)
			{
				default:
					{
						DismissAction?.Invoke();
					}
					break;
				case "multi_country_language_set":
					{
						RestartApp?.Invoke();
						break;
					}
			}
		}

		public void CleanTMPLanguages()
		{
			MultiCountryManager.Instance.CleanTMP();
		}

		/// <summary>
		/// Any parameters from callers are replaced by the single IsFromOnBoarding value.
		/// IsFromOnBoarding later reads that value back from the stack entry on pages other than
		/// the two home pages.
		/// </summary>
		public override void GoTo(string destId, NavigationType navigationType = NavigationType.Push, string pageEntryPoint = "", params object[] parameters)
		{
			// We need to know the IsFromOnBoarding Value when going to the confirm alert
			base.GoTo(destId, navigationType, pageEntryPoint, IsFromOnBoarding);
		}

		public List<CountryLanguage> ListItemsCountryLanguage
		{
			get
			{
				return PageType switch
				{
					"multi_country_list" => ConvertListInStruct(MultiCountryManager.Instance.Countries),
					"multi_country_language_list" => ConvertListInStruct(MultiCountryManager.Instance.CurrentCountryLanguages),
					_ => null
				};
			}
		}

		/// <summary>
		/// Countries keep their image when present; languages always get a null image.
		/// </summary>
		private List<CountryLanguage> ConvertListInStruct(List<Country> list)
		{
			List<CountryLanguage> listConverted = new List<CountryLanguage>();

			foreach (var country in list)
			{
				ImageCountry? img = null;
				if (country.Image != null)
				{
					img = new ImageCountry(country.Image.Url, country.Image.Image_name);
				}
						
				listConverted.Add(new CountryLanguage(country.Id, country.Name, img));
			}

			return listConverted;
		}
		private List<CountryLanguage> ConvertListInStruct(List<Language> list)
		{
			List<CountryLanguage> listConverted = new List<CountryLanguage>();

			foreach (var language in list)
			{
				listConverted.Add(new CountryLanguage(language.Id, language.Name, null));
			}

			return listConverted;
		}

		public string GetStringForKey(string key)
		{
			return LabelProvider.Get(key);
		}

		/// <summary>
		/// A country id that no longer matches a loaded country returns without popping. A country
		/// pick also reloads that country's languages. A language pick builds a new Language from
		/// the row's id and name, leaving Default false. Both picks then pop back to the home page
		/// that matches the flow.
		/// </summary>
		public void CountryLanguageSelected(CountryLanguage countryLanguage)
		{

			switch (this.PageType)
			{
				case "multi_country_list":
					{
						var country = GetCountryById(countryLanguage.id);
						if (country == null)
							return;

						MultiCountryManager.Instance.TMPCountrySelected = country;
						MultiCountryManager.Instance.CurrentCountryLanguages = App.LanguageCodeProvider.GetLanguagesForCountry(country);
						AnalyticsFacade.Action.MultiCountryCountrySelected.Track(NavigationViewModel.NavigationStack?.LastOrDefault(), CallHandleApplyArguments, (country.Name));
						break;
					}
				case "multi_country_language_list":
					{
						var language = new Language();
						language.Id = countryLanguage.id;
						language.Name = countryLanguage.name;
						MultiCountryManager.Instance.TMPLanguageSelected = language;
						AnalyticsFacade.Action.MultiCountryLanguageSelected.Track((NavigationViewModel.NavigationStack?.LastOrDefault()), CallHandleApplyArguments, (language.Name));
						break;
					}
				default:
					break;
			}

			var tag = IsFromOnBoarding ? "multi_country_home_onboarding" : "multi_country_home_from_settings";
			PopTo(tag, MCHomeTagView);
			
		}

		/// <summary>
		/// Linear scan returning the first country whose Id matches, or null if none does.
		/// </summary>
		private Country GetCountryById(string id)
		{
			foreach (var country in MultiCountryManager.Instance.Countries)
            {
				if (country.Id.Equals(id))
					return country;
            }
			return null;
		}

		/// <summary>
		/// With exactly one country that has exactly one language there is no choice to make, so
		/// the flow skips straight to ConfirmAndSet. Otherwise the loader is hidden so the user can
		/// pick. A null result leaves the loader untouched.
		/// </summary>
		public async Task GetCountriesAsync()
        {
			var countries = await App.LanguageCodeProvider.GetCountriesAsync();

			if(countries != null)
            {
				if (countries.Count == 1 && App.LanguageCodeProvider.GetLanguagesForCountry(countries[0]).Count == 1)
				{
					ConfirmAndSet();
				}
				else
				{
					HideLoader?.Invoke();
				}
			}
		}

		/// <summary>
		/// Only acts on the loading page. Auto-commit is used when the country has not changed and
		/// the flow comes from settings. On success it waits one second, then watches the download
		/// state with AssetIncomplete as the fallback. Each source change goes to
		/// DownloadStateHandleAction. The old binding is detached first so repeat calls do not
		/// stack handlers.
		/// </summary>
		public async void CheckDownloadState()
		{
			if (PageType.Equals("multi_country_loading"))
			{
				var isFirstCall = !MultiCountryManager.Instance.HasCountryChanged && !IsFromOnBoarding;

				var setPreferenceResult = await SetPreference(isFirstCall);

				if (setPreferenceResult)
				{
					await Task.Delay(1000);

					DownloadStateBinding?.Detach();
					DownloadStateBinding = this.AddBinding(() => AssetDownloadHelper.Instance.DownloadState, BindingMode.OneWay,
					AssetDownloadHelper.AssetDownloadState.AssetIncomplete, AssetDownloadHelper.AssetDownloadState.AssetIncomplete)
					.WhenSourceChanges(() => DownloadStateHandleAction());
				}
				else
				{
					GoTo("multi_country_failed");
				}
			}
		}

		/// <summary>
		/// AssetDownloading and unknown states keep waiting. Both final states detach the watcher
		/// so later changes cause no second navigation.
		/// </summary>
		private void DownloadStateHandleAction()
		{
			switch (AssetDownloadHelper.Instance.DownloadState)
			{
				case AssetDownloadHelper.AssetDownloadState.AssetComplete:
					{
						DownloadStateBinding?.Detach();
						if (IsFromOnBoarding)
						{
							GoTo("PrivacyPolicyFromSettings");
						}
						else
						{
							// A changed country goes through the privacy page. An unchanged one
							// records the applied country and language as the previous selection
							// before showing the success page.
							if (MultiCountryManager.Instance.HasCountryChanged)
								GoTo("PrivacyPolicyOnboarding");
							else
							{
								MultiCountryManager.Instance.PreviousCountrySelected = App.LanguageCodeProvider.SelectedCountry;
								MultiCountryManager.Instance.PreviousLanguageSelected = App.LanguageCodeProvider.SelectedLangage;

								GoTo("multi_country_language_set");
							}
						}

						break;
					}
				case AssetDownloadHelper.AssetDownloadState.AssetIncomplete:
					{
						DownloadStateBinding?.Detach();
						GoTo("multi_country_failed");
						break;
					}
				case AssetDownloadHelper.AssetDownloadState.AssetDownloading:
				default:
					break;
			}
		}


	}
}
