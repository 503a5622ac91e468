/*
 * Backs the contact-by-email form. It prefills the sender's details from the stored account and
 * validates fields on every edit. Submission is enabled only when the required fields are filled
 * and valid: each text setter stores its value, updates the error label where it has one, and
 * recomputes ButtonEnabled through CheckFieldsStatus. SendContactAsync builds the customer record
 * and hearing-aid list from this state and posts them. It then either navigates to the thank-you
 * page or raises the error and re-enable events, and it tracks analytics in both cases.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telriria.Models;
using Telriria.Connect.Requests;
using Telriria.Providers;
using Telriria.NavigationModel;
using SdkManager;
using Telriria.Helpers;
using static Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
	public class ContactUsEmailViewModel : MyBaseViewModel
	{
		/// <summary>
		/// Read from app configuration in the constructor; it stays 0 when the setting is missing
		/// or is not an integer, since TryParse writes 0 on failure.
		/// </summary>
		public int MaxLengthPostalCode;

		public ContactUsEmailViewModel()
		{
			Title = LabelProvider.Get("CU_01");

			// These backing fields are written directly, bypassing Set. The right box stays false,
			// so when the title row is hidden neither box is selected and GetCustomer sends a null
			// title.
			_LeftCheckBoxSelected = PersonTitleVisibility ? true : false;
			_buttonEnabled = false;
			_EmailErrorLabelHidden = true;
			_PhoneNumberErrorLabelHidden = true;

			int.TryParse(AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.PostalCodeMaxLength), out MaxLengthPostalCode);

			// Prefill goes through the public setters, so validation and button state already
			// reflect the stored account. The counter text is then set because Message starts
			// empty.
			Prefill();
			UpdateLabelCharactersLeft();
		}

		/// <summary>
		/// Raised with a localized title and message when sending fails.
		/// </summary>
		public event Action<string, string> ShouldPresentNetworkErrorAlert;
		public int MaxLengthMessage => 500;
		public bool MiddleNameVisibility => AppConfigurationProvider.Instance.GetBoolean(AppConfigurationItemKey.MiddleNameVisibility);
		public bool PersonTitleVisibility => AppConfigurationProvider.Instance.GetBoolean(AppConfigurationItemKey.TitleNameVisibility);

		/// <summary>
		/// Raised after a failed send so the view can enable its submit control again.
		/// </summary>
		public event Action EnableConfirmButton;

		private bool _buttonEnabled;
		public bool ButtonEnabled
		{
			get => _buttonEnabled;
			set => Set(() => ButtonEnabled, ref _buttonEnabled, value);
		}

		private bool _LeftCheckBoxSelected;
		public bool LeftCheckBoxSelected
		{
			get => _LeftCheckBoxSelected;
			set
			{
				// Writing one box always writes the other with the opposite value, so the pair
				// acts as a single choice.
				Set(() => LeftCheckBoxSelected, ref _LeftCheckBoxSelected, value);
				Set(() => RightCheckBoxSelected, ref _RightCheckBoxSelected, !value);
			}
		}

		private bool _RightCheckBoxSelected;
		public bool RightCheckBoxSelected
		{
			get => _RightCheckBoxSelected;
			set
			{
				Set(() => RightCheckBoxSelected, ref _RightCheckBoxSelected, value);
				Set(() => LeftCheckBoxSelected, ref _LeftCheckBoxSelected, !value);
			}
		}

		private ContactUsCustomer GetCustomer()
		{
			// The title is the label of the selected box, or null when neither is selected. The
			// middle name is sent whether or not its field is visible.
			return new ContactUsCustomer
			{
				name = FirstName,
				email = Email,
				phoneNumber = PhoneNumber,
				surname = LastName,
				postalCode = PostalCode,
				middleName = Middlename,
				title = LeftCheckBoxSelected ? TextCheckboxLeft : RightCheckBoxSelected ? TextCheckboxRight : null,
			};
		}

		/// <summary>
		/// Returns null when no hearing-aid info was saved; otherwise one entry per paired side,
		/// which may be an empty list. Manufacturer and model come from shared keys, serial and
		/// firmware from per-side keys.
		/// </summary>
		private List<Has> GetHAsInfo()
		{
			var hearingSystemInfos = MyStorageManager.RetrieveSavedHearingAidInfo();

			List<Has> has = null;
			if (hearingSystemInfos != null)
			{
				has = new List<Has>();

				if (SDKManager.Instance.PairedDevice.HasLeft)
				{
					HAInfo left = new HAInfo
					{
						manufacturer = GetManufacturerLabelString(hearingSystemInfos.GetValueOrDefault(InfoKey.ManufacturerName)),
						serial = hearingSystemInfos.GetValueOrDefault(InfoKey.SerialNumberLeft),
						firmware = hearingSystemInfos.GetValueOrDefault(InfoKey.FirmwareRevisionLeft),
						modelName = hearingSystemInfos.GetValueOrDefault(InfoKey.ModelNumber),
						side = "Left"
					};

					has.Add(new Has { haInfo = left });
				}

				if (SDKManager.Instance.PairedDevice.HasRight)
				{
					HAInfo right = new HAInfo
					{
						manufacturer = GetManufacturerLabelString(hearingSystemInfos.GetValueOrDefault(InfoKey.ManufacturerName)),
						serial = hearingSystemInfos.GetValueOrDefault(InfoKey.SerialNumberRight),
						firmware = hearingSystemInfos.GetValueOrDefault(InfoKey.FirmwareRevisionRight),
						modelName = hearingSystemInfos.GetValueOrDefault(InfoKey.ModelNumber),
						side = "Right"
					};

					has.Add(new Has { haInfo = right });
				}
			}
			return has;
		}

		private int _CommentLength;
		public int CommentLength
		{
			get => _CommentLength;
			set => Set(() => CommentLength, ref _CommentLength, value);
		}

		private bool IsFieldPopulated(string value)
		{
			return !string.IsNullOrWhiteSpace(value);
		}

		/// <summary>
		/// The middle name is optional: it is not checked here, and its setter does not call this
		/// method.
		/// </summary>
		private void CheckFieldsStatus()
		{
			ButtonEnabled =
			IsFieldPopulated(FirstName) &&
			IsFieldPopulated(LastName) &&
			IsFieldPopulated(Message) &&
			IsFieldPopulated(PostalCode) &&
			(ValidatorHelper.IsValidEmail(Email)) &&
			(ValidatorHelper.IsValidPhoneNumber(PhoneNumber));
		}

		private string _FirstName;
		public string FirstName
		{
			get => _FirstName;
			set
			{
				Set(() => FirstName, ref _FirstName, value);
				CheckFieldsStatus();
			}
		}

		private string _Middlename;
		public string Middlename
		{
			get => _Middlename;
			set
			{
				Set(() => Middlename, ref _Middlename, value);
			}
		}

		private string _LastName;
		public string LastName
		{
			get => _LastName;
			set
			{
				Set(() => LastName, ref _LastName, value);
				CheckFieldsStatus();
			}
		}

		string _PhoneNumber;
		public string PhoneNumber
		{
			get => _PhoneNumber;
			set
			{
				Set(() => PhoneNumber, ref _PhoneNumber, value);
				// The error label is hidden for an empty value so a blank field shows no error;
				// whether submission is enabled is decided separately by CheckFieldsStatus.
				PhoneNumberErrorLabelHidden = string.IsNullOrEmpty(value) || ValidatorHelper.IsValidPhoneNumber(value);
				CheckFieldsStatus();
			}
		}

		string _Email;
		public string Email
		{
			get => _Email;
			set
			{
				Set(() => Email, ref _Email, value);
				// Same rule as the phone number: an empty or valid value hides the error label.
				EmailErrorLabelHidden = string.IsNullOrEmpty(value) || ValidatorHelper.IsValidEmail(value);
				CheckFieldsStatus();
			}
		}

		private string _PostalCode;
		public string PostalCode
		{
			get => _PostalCode;
			set
			{
				Set(() => PostalCode, ref _PostalCode, value);
				CheckFieldsStatus();
			}
		}

		private string _Message;
		public string Message
		{
			get => _Message;
			set
			{
				Set(() => Message, ref _Message, value);
				CheckFieldsStatus();
				UpdateLabelCharactersLeft();
			}
		}

		void UpdateLabelCharactersLeft()
		{
			// A null message counts as length 0. For example, a 120-character message gives
			// CommentLength 120 and the CU_20 text with {cur_length} set to 380 and {max_length}
			// to 500. An empty message uses the CU_15 text instead.
			CommentLength = Message?.Length ?? 0;
			if(CommentLength == 0)
			{
				CaractersLeft = LabelProvider.Get("CU_15");
			}
			else
			{
				CaractersLeft = LabelProvider.Get("CU_20")
										.Replace("{cur_length}", (MaxLengthMessage - CommentLength).ToString())
										.Replace("{max_length}", MaxLengthMessage.ToString());
			}
		}

		private bool _EmailErrorLabelHidden;
		public bool EmailErrorLabelHidden
		{
			get => _EmailErrorLabelHidden;
			set => Set(() => EmailErrorLabelHidden, ref _EmailErrorLabelHidden, value);
		}

		private bool _PhoneNumberErrorLabelHidden;
		public bool PhoneNumberErrorLabelHidden
		{
			get => _PhoneNumberErrorLabelHidden;
			set => Set(() => PhoneNumberErrorLabelHidden, ref _PhoneNumberErrorLabelHidden, value);
		}

		public string _CaractersLeft;
		public string CaractersLeft
		{
			get => _CaractersLeft;
			set => Set(() => CaractersLeft, ref _CaractersLeft, value);
		}

		/// <summary>
		/// Copies only the non-null account fields and leaves the others as they were; nothing
		/// happens when no account is stored.
		/// </summary>
		public void Prefill()
		{
			Account accountInfo = MyStorageManager.RetrieveAccount();
			if (accountInfo != null)
			{
				if (accountInfo.FirstName != null) FirstName = accountInfo.FirstName;
				if (accountInfo.LastName != null) LastName = accountInfo.LastName;
				if (accountInfo.Email != null) Email = accountInfo.Email;
				if (accountInfo.PhoneNumber != null) PhoneNumber = accountInfo.PhoneNumber;
			}
		}

		/// <summary>
		/// Maps four known manufacturer names to localized labels; any other value passes through
		/// unchanged, and null becomes an empty string.
		/// </summary>
		public string GetManufacturerLabelString(string value)
		{
			switch (value)
			{
				case "Norlebex":
					return LabelProvider.Get("HI_04");
				case "Gn":
					return LabelProvider.Get("HI_05");
				case "Belmerex":
					return LabelProvider.Get("HI_06");
				case "Taltalin":
					return LabelProvider.Get("HI_07");
				default:
					return value ?? "";
			}
		}

		public async Task SendContactAsync(NavigationDescriptor nd)
		{
			// The customer is built before the request. GetHAsInfo is evaluated inside the try, so
			// its exceptions reach the same catch as send failures.
			ContactUsCustomer customer = GetCustomer();

			try
			{
				await App.ConnectionHandler.SendCustomer(customer, GetHAsInfo(), Message);
				GoTo("contact_us_thank_you");
			}
			catch (Exception ex)
			{
				// Any exception is logged, the alert is shown and the submit control is
				// re-enabled; the exception is not rethrown.
				this.Log("Network Error: " + ex.ToString());
				ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15"), LabelProvider.Get("AL_16"));
				EnableConfirmButton?.Invoke();
			}

			// Runs after success and after failure alike.
			SendAnalyticsAction(nd);
		}

		public string TitlePage { get => LabelProvider.Get("CU_02"); }
		public string Subtitle { get => LabelProvider.Get("CU_03"); }
		public string PersonalInfoText { get => LabelProvider.Get("CU_04"); }
		public string TextCheckboxLeft { get => LabelProvider.Get("CU_05"); }
		public string TextCheckboxRight { get => LabelProvider.Get("CU_06"); }
		public string FirstNameHint { get => LabelProvider.Get("CU_07"); }
		public string MiddleNameHint { get => LabelProvider.Get("CU_08"); }
		public string LastNameHint { get => LabelProvider.Get("CU_09"); }
		public string PhoneNumberHint { get => LabelProvider.Get("CU_10"); }
		public string EmailHint { get => LabelProvider.Get("CU_11"); }
		public string PostCodeHint { get => LabelProvider.Get("CU_12"); }
		public string TellUsString { get => LabelProvider.Get("CU_13"); }
		public string MessageHint { get => LabelProvider.Get("CU_14"); }
		public string PhoneNumberErrorLabel { get => LabelProvider.Get("CU_21"); }
		public string EmailErrorLabel { get => LabelProvider.Get("CU_22"); }
		public string ButtonSubmit { get => LabelProvider.Get("CU_16"); }
		public string PositiveButtonText { get => LabelProvider.Get("AL_05"); }
		public string NegativeButtonText { get => LabelProvider.Get("AL_04"); }

		public void SendAnalyticsAction(NavigationDescriptor nd)
		{
			// A null descriptor, or any destination other than services_contact_us, falls through
			// to the general contact-us event.
			if (nd?.Destination == "services_contact_us")
			{
                Services_StoreContact_ContactUs_SendMail.Track(nd);
			}
			else
			{
                ContactUsSendMail.Track(nd);
			}
		}
	}
}
