/*
 * Each method builds a descriptor with an HTTP method, a URL key, path parameters and an optional
 * body, and hands it to the inherited Send. Content calls go through GetContent, which puts the
 * current region, country and language ahead of the caller's path parameters; DownloadContent also
 * saves the raw text into a provider and returns what that provider then reads back.
 * Marketing-console calls are built by Registered, which stamps the currently stored installation
 * id onto each descriptor, so calls built after RegisterAppStart saves a new id carry it. Path
 * parameters taken from user or server data are escaped, with null becoming an empty segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Telriria.Connect.Base;
using Telriria.Connect.CustomException;
using Telriria.Connect.Requests;
using SettingsProviderLib.Models;
using SettingsProvidersLib.Models;
using Telriria.LogTracker.Entities.Cloud;
using Telriria.LogTracker.Entities.Dwh;
using Telriria.LogTracker.Entities.Stats;
using Telriria.Models;
using Store = Telriria.Models.Store;
using Telriria.Providers;
using Telriria.Providers.Base;
using SdkManager;
using SdkManager.FirmwareUpdate;

namespace Telriria.Connect
{
    /// <summary>
    /// The app's REST calls, each on the URL that App.UrlFactory gives for its key: content from
    /// the CMS (saved into its provider's file, then read back from it), stores and appointments,
    /// places, and the marketing console (installation, devices, consent, logs and usage).
    /// </summary>
    public class MyConnectionHandler : BaseConnectionHandler
    {
        /// <summary>
        /// Fallback for GetSlots when the configured day range is missing or not an integer.
        /// </summary>
        const int DefaultCalendarSearchDays = 14;

        public MyConnectionHandler(HttpClient client) : base(client)
        {
        }

        /// <summary>
        /// Later Send calls go through the new client; the descriptors themselves keep no reference
        /// to it.
        /// </summary>
        public void RefreshClient(HttpClient client)
        {
            Client = client;
        }

        /// <summary>
        /// Read from the provider on every access, so a language change applies to the next request
        /// without any cached copy.
        /// </summary>
        static LanguageCodeDescriptor Language => App.LanguageCodeProvider.LanguageDescriptor;

        #region Content

        /// <summary>
        /// Downloads the content under the key with the region, country and language first in
        /// its parameters, saves it as the provider's file and returns the provider's new model.
        /// </summary>
        async Task<T> DownloadContent<T>(MyBaseProvider<T> provider, string urlKey, params object[] parameters)
        {
            // Save must come first: the returned model is whatever the provider's Get reads after
            // the new content is stored, not a parse of the string here.
            var content = await GetContent(urlKey, parameters);
            provider.Save(content, true);
            return provider.Get();
        }

        Task<string> GetContent(string urlKey, params object[] parameters)
        {
            // Fixed prefix for every content URL. For example, GetArticles("articles", "news", 20)
            // sends region, country, language, "news", 20 in that order.
            var path = new object[] { Language.RegionCode, Language.CountryCode, Language.LanguageCode };
            var descriptor = new TelririaCmsDescriptor<object, string>
            {
                Method = HttpMethod.Get,
                UrlKey = urlKey,
                RestfulParameter = path.Concat(parameters).ToArray()
            };
            return Send(descriptor);
        }

        public Task<List<ConfigurationParameter>> GetConfigParameters() => DownloadContent(AppConfigurationProvider.Instance, "configParameters");

        public Task<LabelCollection> GetLabels() => DownloadContent(App.LabelProvider, "labels");

        public Task<CountriesDescriptor> GetCountries() => DownloadContent(App.LanguageCodeProvider, "countries");

        public Task<VersionCollection> GetVersions() => DownloadContent(App.VersionProvider, "versions");

        public Task<TipsModel> GetTips() => DownloadContent(App.TipsProvider, "tips");

        public Task<FaqList> GetFaqList() => DownloadContent(App.FaqsProvider, "faqs");

        public Task<object> GetRule() => DownloadContent(App.RuleProvider, "rules");

        public Task<Teasers> GetTeaser() => DownloadContent(App.TeaserProvider, "teaser");

        /// <summary>
        /// Unlike DownloadContent, this and the article calls below parse the response directly and
        /// store nothing in a provider.
        /// </summary>
        public async Task<List<WhatsNewModel>> GetWhatsNew()
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<WhatsNewModel>>(await GetContent("whatsNew"));
        }

        public Task<ArticleList> GetArticleList(string categoryId, int offset) => GetArticles("articles", categoryId, offset);

        public Task<ArticleList> GetTutorialsList(string categoryId, int offset) => GetArticles("tutorials", categoryId, offset);

        async Task<ArticleList> GetArticles(string urlKey, string categoryId, int offset)
        {
            // The offset is passed as a path parameter after the category. The category is escaped
            // without a null fallback, so categoryId must not be null here.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ArticleList>(await GetContent(urlKey, Uri.EscapeDataString(categoryId), offset));
        }

        public Task<ArticleDetails> GetArticleDetails(ArticleDetails item) => GetArticle("articleDetails", item);

        public Task<ArticleDetails> GetTutorialArticleDetails(ArticleDetails item) => GetArticle("tutorialDetails", item);

        async Task<ArticleDetails> GetArticle(string urlKey, ArticleDetails item)
        {
            // Needs a non-null item whose Id is not null; only the Id is sent, and a fresh
            // ArticleDetails is returned rather than the one passed in.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ArticleDetails>(await GetContent(urlKey, Uri.EscapeDataString(item.Id)));
        }

        public async Task<TelririaConsentTextModel> GetConsentText(string consentId)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TelririaConsentTextModel>(await GetContent("consentText", Uri.EscapeDataString(consentId ?? "")));
        }

        /// <summary>
        /// The image at the URL (absolute, or a path on the CMS host), as bytes.
        /// </summary>
        public async Task<byte[]> DownloadImage(string imageUrl)
        {
            // A relative path is joined to the CMS host by plain concatenation, so "/img/a.png"
            // becomes the host followed by "/img/a.png"; the slash must come from one side or the
            // other.
            var url = Uri.IsWellFormedUriString(imageUrl, UriKind.Absolute) ? imageUrl : App.UrlFactory.GetHost("cms") + imageUrl;
            // Uses the plain service descriptor with the full URL as its only parameter, so no
            // language prefix is added.
            var descriptor = new ServiceDescriptor<object, byte[]> { Method = HttpMethod.Get, UrlKey = "image", RestfulParameter = new object[] { url } };
            return await Send(descriptor);
        }

        #endregion

        #region Stores and appointments

        /// <summary>
        /// The stores near the location.
        /// </summary>
        public async Task<List<Store>> GetStores(double latitude, double longitude)
        {
            var descriptor = new TelririaApiLayerDescriptor<object, StoreDetailsModel>
            {
                Method = HttpMethod.Get,
                UrlKey = "stores",
                RestfulParameter = new object[] { latitude.ToString(System.Globalization.CultureInfo.InvariantCulture), longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };
            // Null when the call yields no response.
            return (await Send(descriptor))?.Stores;
        }

        public async Task<Store> GetStoreDetails(string type, string shopNumber)
        {
            var descriptor = new TelririaApiLayerDescriptor<object, StoreDetailsModel>
            {
                Method = HttpMethod.Get,
                UrlKey = "storeDetails",
                RestfulParameter = new object[] { Uri.EscapeDataString(type ?? ""), Uri.EscapeDataString(shopNumber ?? "") }
            };
            // Only the first matching store is returned; null when there is none or no response.
            return (await Send(descriptor))?.Stores?.FirstOrDefault();
        }

        /// <summary>
        /// The store's free slots from the start date over the configured number of days, by
        /// clinician. A store that answers with no slots at all takes no online bookings:
        /// NullSlotException.
        /// </summary>
        public async Task<FreeSlotsByAudiologist> GetSlots(AppointmentFlow flow, DateTime startDate, string shopNumber)
        {
            int days;
            // Example: a configured "21" gives 21 days, while a missing value or "abc" falls back
            // to 14.
            if (!int.TryParse(AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.CalendarSearchDaysRange), out days))
                days = DefaultCalendarSearchDays;
            var descriptor = new TelririaApiLayerDescriptor<object, List<AudiologistAvailabilityModel>>
            {
                Method = HttpMethod.Get,
                UrlKey = "slots",
                RestfulParameter = new object[] { Uri.EscapeDataString(flow.Store?.Type ?? ""), Uri.EscapeDataString(shopNumber ?? ""), startDate.ToString("yyyy-MM-dd"), days }
            };
            var response = await Send(descriptor);
            // Only a null response throws; an empty list is passed on to
            // FreeSlotsByAudiologist.From.
            if (response == null)
                throw new NullSlotException($"No slots for store {shopNumber}");
            // The same start date and day count as the request are passed, so the grouping covers
            // exactly the window that was asked for.
            return await FreeSlotsByAudiologist.From(response, startDate, days);
        }

        static BookAppointmentRequestModel BuildAppointmentRequest(AppointmentFlow flow)
        {
            // With no chosen employee the request carries Employee.NoPreference. With no slot,
            // start_time is null.
            var appointment = new AppointmentModel(new AppointmentShopRequestModel(flow.Store), flow.Employee ?? Employee.NoPreference, flow.IdAptLr)
            {
                start_time = flow.Slot?.ServerStartTime,
                comment = flow.Comment
            };
            // Booking, update and cancellation all send one appointment in the list, together with
            // the flow's account.
            return new BookAppointmentRequestModel { Appointments = new List<AppointmentModel> { appointment }, Account = flow.Account };
        }

        /// <summary>
        /// Books the chosen slot; returns the appointment's id (null when the store gives none).
        /// </summary>
        public async Task<string> BookAppointment(AppointmentFlow flow)
        {
            var descriptor = new TelririaApiLayerDescriptor<BookAppointmentRequestModel, BookAppointmentUS>
            {
                Method = HttpMethod.Post,
                UrlKey = "bookAppointment",
                RequestModel = BuildAppointmentRequest(flow)
            };
            // Null when the response, its inner response or its appointment id is missing.
            return (await Send(descriptor))?.response?.appointmentId;
        }

        /// <summary>
        /// Sends the booked appointment again with its comment; null when the store does not know it.
        /// </summary>
        public async Task<BookAppointmentUS> UpdateAppointmentDetails(AppointmentFlow flow)
        {
            var descriptor = new TelririaApiLayerDescriptor<BookAppointmentRequestModel, BookAppointmentUS>
            {
                Method = HttpMethod.Put,
                UrlKey = "updateAppointment",
                RestfulParameter = new object[] { Uri.EscapeDataString(flow.ConfirmationHash ?? "") },
                RequestModel = BuildAppointmentRequest(flow)
            };
            return await Send(descriptor);
        }

        /// <summary>
        /// Cancels the booked appointment; returns what the store answers as its confirmation.
        /// </summary>
        public async Task<string> CancelAppointment(AppointmentFlow flow)
        {
            var descriptor = new TelririaApiLayerDescriptor<object, BookAppointmentUS>
            {
                Method = HttpMethod.Delete,
                UrlKey = "cancelAppointment",
                RestfulParameter = new object[] { Uri.EscapeDataString(flow.ConfirmationHash ?? "") }
            };
            // Returns the response's status message, or null when there is no response.
            return (await Send(descriptor))?.responseStatusMessage;
        }

        public Task<HttpResponseMessage> RequestCallback(Account account, Store store, string appointmentId = null)
        {
            var descriptor = new TelririaApiLayerDescriptor<object, HttpResponseMessage>
            {
                Method = HttpMethod.Post,
                UrlKey = "callback",
                RequestModel = new { customer = account, shop = new AppointmentShopRequestModel(store), appointmentId }
            };
            return Send(descriptor);
        }

        public Task<HttpResponseMessage> SendCustomer(ContactUsCustomer customer, List<Has> has, string message)
        {
            var descriptor = new TelririaApiLayerDescriptor<object, HttpResponseMessage>
            {
                Method = HttpMethod.Post,
                UrlKey = "contactUs",
                RequestModel = new { customer, has, message }
            };
            return Send(descriptor);
        }

        #endregion

        #region Places

        public Task<GoogleAutocompleteModel> GetAutocompleteSuggestions(string address)
        {
            var descriptor = new ServiceDescriptor<object, GoogleAutocompleteModel>
            {
                Method = HttpMethod.Get,
                UrlKey = "placeAutocomplete",
                RestfulParameter = new object[] { Uri.EscapeDataString(address ?? ""), Language.LanguageCode }
            };
            return Send(descriptor);
        }

        public Task<GooglePlacesDetailModel> GetPlaceDetails(string placeId)
        {
            var descriptor = new ServiceDescriptor<object, GooglePlacesDetailModel>
            {
                Method = HttpMethod.Get,
                UrlKey = "placeDetails",
                RestfulParameter = new object[] { Uri.EscapeDataString(placeId ?? "") }
            };
            // A null place id becomes an empty segment.
            return Send(descriptor);
        }

        #endregion

        #region Marketing console

        /// <summary>
        /// Reads the stored installation id when the descriptor is built, not when it is sent. The
        /// request body and path parameters are passed through unchanged.
        /// </summary>
        TelririaMarketingConsoleRegisteredDescriptor<object, RESPONSE> Registered<RESPONSE>(HttpMethod method, string urlKey, object request, params object[] parameters) where RESPONSE : class
        {
            return new TelririaMarketingConsoleRegisteredDescriptor<object, RESPONSE>(MyStorageManager.GetinstallationId())
            {
                Method = method,
                UrlKey = urlKey,
                RequestModel = request,
                RestfulParameter = parameters
            };
        }

        /// <summary>
        /// Tells the console that the app started; the installation id it answers is kept for the
        /// calls that follow.
        /// </summary>
        public async Task RegisterAppStart()
        {
            // Taken once so that the country and the language come from the same descriptor.
            var language = Language;
            var descriptor = Registered<Dictionary<string, string>>(HttpMethod.Post, "appStart", new
            {
                installationId = MyStorageManager.GetinstallationId(),
                appVersion = App.AppVersion,
                country = language.CountryCode,
                language = language.LanguageCode
            });
            var response = await Send(descriptor);
            // The stored id changes only when the response holds a non-empty installationId;
            // otherwise the existing id stays.
            if (response != null && response.TryGetValue("installationId", out var installationId) && !string.IsNullOrEmpty(installationId))
                MyStorageManager.SaveinstallationId(installationId);
        }

        /// <summary>
        /// Registers the paired hearing aids with the installation (none: the installation has none).
        /// </summary>
        public Task<HttpResponseMessage> UpdateDeviceRegistration(List<CloudHelperHIDataModel> devices)
        {
            // A null device list becomes an empty list, so the body always carries a devices
            // array.
            return Send(Registered<HttpResponseMessage>(HttpMethod.Put, "deviceRegistration", new { devices = devices ?? new List<CloudHelperHIDataModel>() }));
        }

        public Task<HttpResponseMessage> SetConsent(List<CloudHelperHIDataModel> devices, TelririaConsentTextModel consent)
        {
            // A null consent sends a null consentId.
            return Send(Registered<HttpResponseMessage>(HttpMethod.Post, "consent", new { devices, consentId = consent?.consentId }));
        }

        /// <summary>
        /// Each list goes as the request body as is; the overloads differ only in URL key.
        /// </summary>
        public Task<HttpResponseMessage> SendLogs(List<CloudLogItem> items) => Send(Registered<HttpResponseMessage>(HttpMethod.Post, "cloudLogs", items));

        public Task<HttpResponseMessage> SendLogs(List<DwhLogItem> items) => Send(Registered<HttpResponseMessage>(HttpMethod.Post, "dwhLogs", items));

        public Task<HttpResponseMessage> SendUsageStats(List<UsageItem> items) => Send(Registered<HttpResponseMessage>(HttpMethod.Post, "usageStats", items));

        /// <summary>
        /// Reports the end of a remote firmware update; true when the console took the report.
        /// </summary>
        public async Task<bool> LogUpdateStatus(List<CloudHelperHIDataModel> devices, bool successful, string errorMessage)
        {
            // True only when the response has a success status code.
            var response = await Send(Registered<HttpResponseMessage>(HttpMethod.Post, "rfuStatus", new { devices, successful, errorMessage }));
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// The daily wearing-time target for the hearing aid model, kept for the usage screens.
        /// </summary>
        public async Task GetLastTargetUsage(Info info)
        {
            // GET with no body; the model number is the only path parameter, and a null info sends
            // an empty one.
            var response = await Send(Registered<LastTargetUsageModel>(HttpMethod.Get, "targetUsage", null, Uri.EscapeDataString(info?.ModelNumber ?? "")));
            // A missing target leaves the previously saved value in place.
            if (response?.Target != null)
                MyStorageManager.SaveLastTargetUsage(response.Target);
        }

        /// <summary>
        /// The hourly usage distribution for the hearing aid model, saved as the provider's file.
        /// </summary>
        public async Task<UsageDistributionMatrixModel> GetUsageDistributionMatrix(Info info)
        {
            // Uses the same save-then-read pattern as DownloadContent, but through a registered
            // console descriptor and without the language prefix.
            var content = await Send(Registered<string>(HttpMethod.Get, "usageMatrix", null, Uri.EscapeDataString(info?.ModelNumber ?? "")));
            App.UsageDistributionMatrixProvider.Save(content, true);
            return App.UsageDistributionMatrixProvider.Get();
        }

        #endregion
    }
}
