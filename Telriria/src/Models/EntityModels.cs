/*
 * Models for booking an appointment, read from and written to JSON through Newtonsoft attributes.
 * Slots and employees arrive grouped by day. The chosen store, slot, employee and account build up
 * in the shared AppointmentFlow.Instance while the user moves through booking.
 * AppointmentShopRequestModel is built from a Store, AppointmentModel combines it with an
 * employee, and BookAppointmentRequestModel wraps a list of those with the customer account.
 * OnboardingFlow keeps onboarding answers in the same singleton way, and the menu and form-factor
 * types turn label keys into text through App.LabelProvider on each read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Telriria.Providers;
using System.Runtime.Serialization;
using System.Globalization;
using Telriria.ViewModels;
using LocationManager;

namespace Telriria.Models
{
    /// <summary>
    /// One day's availability: the day and the slots offered on it, each slot carrying its own
    /// employee.
    /// </summary>
    public class AudiologistAvailabilityModel
    {
        [JsonProperty("day")]
        public DateTime Day { get; set; }

        [JsonProperty("slot")]
        public List<Slot> Slots { get; set; }
    }

    /// <summary>
    /// Ordering, equality and hashing all rest on Id alone, so two employees with the same Id but
    /// different names are equal; Name plays no part.
    /// </summary>
    public class Employee : IEquatable<Employee>, IComparable<Employee>
    {
        /// <summary>
        /// Raw name as set or deserialized; the getter reformats it on every read.
        /// </summary>
        string _Name;
        [JsonProperty("name")]
        public string Name { 
            get
            {
                // Lower-casing first matters because ToTitleCase leaves all-capital words as they
                // are; with it, ALL CAPS TEXT reads back as All Caps Text under the current
                // culture.
                return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(_Name.ToLower());
            }
            set
            {
                _Name = value;
            }
        }
        [JsonProperty("id")]
        public string Id { get; set; }

        public int CompareTo(Employee obj)
        {
            return this.Id.CompareTo(obj.Id);
        }

        public bool Equals(Employee obj)
        {
            return this.Id.Equals(obj.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Builds a fresh sentinel on each read, with the fixed Id 0000 and a localized label.
        /// Since equality is by Id, callers test for no preference with Equals against it, and any
        /// employee whose Id is 0000 counts as this sentinel.
        /// </summary>
        public static Employee NoPreference { 
            get
            {
                return new Employee { Name = App.LabelProvider.Get("BA_65"), Id = "0000" };
            }
        }
    }

    /// <summary>
    /// A bookable time kept as the server's start string. Ordering and equality both go through the
    /// parsed StartTime, so two slots with the same instant are equal whatever their Duration.
    /// </summary>
    public class BaseSlot : IComparable<BaseSlot>, IEquatable<BaseSlot>
    {
        /// <summary>
        /// The parsed time is labelled UTC; an offset in the server string is applied when
        /// converting to UTC.
        /// </summary>
        [JsonIgnore]
        public DateTime StartTime
        {
            get
            {
                var parsedDate = Parse(ServerStartTime);
                return DateTime.SpecifyKind(parsedDate, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Tries the exact formats first. With an offset, the value is shifted to UTC, so
        /// 10:00:00+02:00 gives 08:00. Without one, AssumeUniversal reads it as UTC, so 10:00:00
        /// stays 10:00.
        /// </summary>
        protected DateTime Parse(string serverStartTime)
        {
            DateTimeOffset outParsed;
            string[] formats = new[] { "yyyy-MM-dd'T'HH:mm:sszzz", "yyyy-MM-ddTHH:mm:ss"};

            bool success = DateTimeOffset.TryParseExact(
                serverStartTime,
                formats,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal,
                out outParsed);

            if (success)
            {
                return outParsed.UtcDateTime;
            }

            // Fallback for other layouts, using the current culture. If this also fails, outParsed
            // stays at its default and the method returns DateTime.MinValue rather than throwing.
            DateTimeOffset.TryParse(serverStartTime, null, DateTimeStyles.AssumeUniversal, out outParsed);
            return outParsed.UtcDateTime;
        }

        /// <summary>
        /// Kept as the raw string from the server; StartTime parses it again on each read.
        /// </summary>
        [JsonProperty("startTime")]
        public string ServerStartTime { get; set; }

        [JsonProperty("duration")]
        public virtual long Duration { get; set; }

        /// <summary>
        /// Converts the UTC start to the device zone and formats it with the configured time
        /// pattern under the invariant culture. Lower-casing turns an AM/PM marker into am/pm.
        /// </summary>
        public string DisplayDateForSlotList => TimeZoneInfo.ConvertTime(StartTime, TimeZoneInfo.Local).ToString(ConditionalLogicProvider.Logics.TimeFormat, CultureInfo.InvariantCulture).ToLower();

        public int CompareTo(BaseSlot other)
        {
            return this.StartTime.CompareTo(other.StartTime);
        }

        public bool Equals(BaseSlot other)
        {
            return this.StartTime.Ticks == other.StartTime.Ticks;
        }
    }

    /// <summary>
    /// Adds the status and the assigned employee that the availability data carries with each time.
    /// </summary>
    public class Slot : BaseSlot
    {
        [JsonProperty("statusSlot")]
        public string StatusSlot { get; set; }

        [JsonProperty("employee")]
        public Employee Employee { get; set; }
    }

    /// <summary>
    /// Customer data sent with a booking; FavouriteStore has no JsonProperty, so Newtonsoft maps it
    /// under its own property name.
    /// </summary>
    public class Account
    {
        [JsonProperty("name")]
        public string FirstName { get; set; }

        [JsonProperty("surname")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phone")]
        public string PhoneNumber { get; set; }

        [JsonProperty("consensus")]
        public bool Consensus { get; set; }

        [JsonProperty("privacy")]
        public bool Privacy { get; set; }

        [JsonProperty("updateDate")]
        public string UpdateDate { get; set; }

        [JsonProperty("hearingAidTime")]
        public string HearingAidTime { get; set; }

        public Store FavouriteStore { get; set; }
    }

    /// <summary>
    /// State of one booking as the user moves through the flow. Instance is the process-wide shared
    /// copy, created on first use by Lazy. Equality and hashing use only ConfirmationHash.
    /// </summary>
    public class AppointmentFlow : IEquatable<AppointmentFlow>
    {
        [JsonProperty("store")]
        public Store Store { get; set; }

        [JsonProperty("slot")]
        public BaseSlot Slot { get; set; }


        [JsonProperty("employee")]
        public Employee Employee { get; set; }

        /// <summary>
        /// Neither Reset nor ResetWithItem touches this, so its value survives both.
        /// </summary>
        public Employee AutoSelectedEmployee { get; set; }

        [JsonProperty("account")]
        public Account Account { get; set; }

        [JsonProperty("confirmationHash")]
        public string ConfirmationHash { get; set; }

        [JsonProperty("idAptLr")]
        public string IdAptLr { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// Returns default(DateTime), the minimum value, when no slot has been chosen yet, so
        /// DateLabel and HourLabel never read through a null slot.
        /// </summary>
        [JsonIgnore]
        public DateTime Datetime { 
            get
            {
                if (Slot != null) {
                    return this.Slot.StartTime;
                }
                return default(DateTime);
            }
        }

        [JsonProperty("calendarId")]
        public string CalendarId { get; set; }

        [JsonIgnore]
        public bool BookNotAvailable { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        public TelririaCoordinate SelectedLocation { get; set; }

        private static readonly Lazy<AppointmentFlow> lazy = new Lazy<AppointmentFlow>(() => new AppointmentFlow());
        public static AppointmentFlow Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        public bool Equals(AppointmentFlow obj)
        {
            return this.ConfirmationHash.Equals(obj.ConfirmationHash);
        }

        public override int GetHashCode()
        {
            return this.ConfirmationHash.GetHashCode();
        }

        /// <summary>
        /// Date text in the device zone, using the configured date pattern and the app's language
        /// formatter; HourLabel below formats with the current culture instead.
        /// </summary>
        [JsonIgnore]
        public string DateLabel => TimeZoneInfo.ConvertTime(Datetime, TimeZoneInfo.Local).ToString(ConditionalLogicProvider.Logics.DateFormat, App.LanguageCodeProvider.Formatter);

        [JsonIgnore]
        public string HourLabel
        {
            get
            {
                var localTime = TimeZoneInfo.ConvertTime(Datetime, TimeZoneInfo.Local);
                return localTime.ToString(ConditionalLogicProvider.Logics.TimeFormat).ToLower();
            }
        }

        /// <summary>
        /// Clears the booking so a new one can start. SelectedLocation returns to the default
        /// coordinate and BookNotAvailable to false.
        /// </summary>
        public void Reset()
        {
            this.Store = null;
            this.Slot = null;
            this.IdAptLr = null;
            this.Account = null;
            this.ConfirmationHash = null;
            this.Country = null;
            this.Employee = null;
            this.BookNotAvailable = false;
            this.SelectedLocation = default(TelririaCoordinate);
            this.CalendarId = null;
            this.Comment = null;
        }

        /// <summary>
        /// Copies another flow's values into this one. The copy is shallow, so the Store, Slot,
        /// Account and Employee objects are shared with obj, and BookNotAvailable is always cleared
        /// rather than copied.
        /// </summary>
        public void ResetWithItem(AppointmentFlow obj) {
            this.Store = obj.Store;
            this.Slot = obj.Slot;
            this.Account = obj.Account;
            this.IdAptLr = obj.IdAptLr;
            this.Country = obj.Country;
            this.ConfirmationHash = obj.ConfirmationHash;
            this.Employee = obj.Employee;
            this.BookNotAvailable = false;
            this.SelectedLocation = obj.SelectedLocation;
            this.CalendarId = obj.CalendarId;
            this.Comment = obj.Comment;
        }

        /// <summary>
        /// Builds calendar event notes from the shared Instance, not from this object: store name,
        /// address and phones on separate lines, plus the employee's name unless the choice is the
        /// no-preference sentinel. Instance.Store and Instance.Employee must be set.
        /// </summary>
        public string NotesForCalendar()
        { 
            var notesForCalendar = Instance.Store.DisplayStoreName + "\n" + Instance.Store.DisplayAddressForStoreDetail + "\n" + Instance.Store.DisplayPhones;
            if (!Instance.Employee.Equals(Employee.NoPreference))
            {
                notesForCalendar = notesForCalendar + "\n" + Instance.Employee.Name;
            }
            return notesForCalendar;
        }
    }

    /// <summary>
    /// Shop reference for a booking request; the lowercase public fields are written under their
    /// own names, since no JsonProperty renames them.
    /// </summary>
    public class AppointmentShopRequestModel
    {
        public string shopCode;
        public string type;
        public string company;

        public AppointmentShopRequestModel() { }

        /// <summary>
        /// Copies the identifying store values; the store's country code fills company.
        /// </summary>
        public AppointmentShopRequestModel(Store store)
            : this()
        {
            this.shopCode = store.ShopNumber.ToString();
            this.type = store.Type;
            this.company = store.CountryCode;
        }
    }

    public class AppointmentRequestModel
    {
        public Account customer { get; set; }
    }

    /// <summary>
    /// One appointment in a booking request; its snake_case fields are serialized under their own
    /// names.
    /// </summary>
    public class AppointmentModel
    {
        public string id_apt_lr;
        public string id_apt_fox;
        public string apt_status;
        public string notes;
        public string apt_type;
        public string start_time;
        public string comment;
        public AppointmentShopRequestModel shop;
        public Employee employee;
        public object promoter { get; set; }
        public string campaign { get; set; }
        public string mediaType { get; set; }

        /// <summary>
        /// When no id is given, builds one from app_ plus the current local time in ticks, such as
        /// app_638000000000000000. The appointment type comes from app configuration.
        /// </summary>
        public AppointmentModel(string id_apt_lr = null)
        {
            this.id_apt_lr = id_apt_lr == null ? string.Format("app_{0}", DateTime.Now.Ticks) : id_apt_lr;
            this.id_apt_fox = "";
            this.notes = "";
            this.apt_type = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.AppointmentType);

        }

        /// <summary>
        /// Leaves employee null when the choice is the no-preference sentinel (Id 0000), so the
        /// request names no employee. The employee argument itself must not be null, since Equals
        /// is called on it.
        /// </summary>
        public AppointmentModel(AppointmentShopRequestModel shop, Employee employee, string id_apt_lr = null)
            : this(id_apt_lr)
        {
            this.shop = shop;
            if (!employee.Equals(Employee.NoPreference)) {
                this.employee = employee;
            }
        }
    }

    /// <summary>
    /// Top-level booking payload: the appointments under Appointments and the account under
    /// customer.
    /// </summary>
    public class BookAppointmentRequestModel
    {
        [JsonProperty("Appointments")]
        public List<AppointmentModel> Appointments;

        [JsonProperty("customer")]
        public Account Account { get; set; }
    }

    /// <summary>
    /// Shared onboarding state built like AppointmentFlow: one lazily created Instance, with
    /// equality and hash by ConfirmationHash only.
    /// </summary>
    public class OnboardingFlow : IEquatable<OnboardingFlow>
    {
        [JsonProperty("account")]
        public Account Account { get; set; }

        [JsonProperty("confirmationHash")]
        public string ConfirmationHash { get; set; }

        [JsonProperty("hearingAidFormFactor")]
        public HAFormFactorDescriptor HearingAidFormFactor { get; set; }

        [JsonProperty("fitTime")]
        public OnboardingViewModel.FitTime FitTime { get; set; }

        [JsonProperty("fittingDate")]
        public DateTime FittingDate { get; set; }

        private static readonly Lazy<OnboardingFlow> lazy = new Lazy<OnboardingFlow>(() => new OnboardingFlow());
        public static OnboardingFlow Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        public bool Equals(OnboardingFlow obj)
        {
            return this.ConfirmationHash.Equals(obj.ConfirmationHash);
        }

        public override int GetHashCode()
        {
            return this.ConfirmationHash.GetHashCode();
        }
    }

    /// <summary>
    /// Menu entry described by keys; the display texts are looked up from the label provider on
    /// each read, so they follow the current labels.
    /// </summary>
    [Serializable]
    public class MenuItem
    {
        public string TypeId { get; set; }
        public string Icon { get; set; }
        public string TitleKey { get; set; }
        public string ConditionalMessage { get; set; }

        /// <summary>
        /// NonSerialized keeps the provider reference out when the item goes through [Serializable]
        /// serialization.
        /// </summary>
        [NonSerialized]
        public StaticNavigationProvider Provider;

        public string Title
        {
            get
            {
                // The entry with TypeId app_version shows its label, a space and the running app
                // version.
                if (TypeId == "app_version")
                {
                    return App.LabelProvider.Get(TitleKey) + " " + App.AppVersion;
                }
                else
                {
                    return App.LabelProvider.Get(TitleKey);
                }
            }
        }

        public string ButtonTextKey { get; set; }
        public string ButtonText { get { return App.LabelProvider.Get(ButtonTextKey); } }

        public string Style { get; set; }
        public bool HasStyle { get { return string.IsNullOrWhiteSpace(this.Style); } }
        public string BackgroundImage { get; set; }

        public List<string> MenuItems { get; set; }
        public MenuItemVisivility ShowOnlyWhen { get; set; }

        public string BodyUnoKey { get; set; }
        public string BodyUno { get { return App.LabelProvider.Get(BodyUnoKey); } }
        public string BodyDueKey { get; set; }
        public string BodyDue { get { return App.LabelProvider.Get(BodyDueKey); } }
        public string ImageUno { get; set; }
        public string ImageDue { get; set; }
    }

    public class MenuItemCollection
    {
        public Dictionary<string, MenuItem> Items { get; set; }
        /// <summary>
        /// Returns the live key view of Items, so it reflects later additions and throws if Items
        /// is null.
        /// </summary>
        public Dictionary<string, MenuItem>.KeyCollection AllEntryPoints {  get { return this.Items.Keys; } }
    }

    /// <summary>
    /// Pairs a hearing aid form factor with the label keys for its name and description; Name and
    /// Desc resolve the keys on each read.
    /// </summary>
    public class HAFormFactorDescriptor
    {
        public string NameKey { get; set; }
        public string Name { get { return App.LabelProvider.Get(NameKey); } }
        public string DescKey { get; set; }
        public string Desc { get { return App.LabelProvider.Get(DescKey); } }
        public SdkManager.HearingAidType FormFactor { get; set; }
    }
}
