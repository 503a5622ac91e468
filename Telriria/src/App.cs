using System;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Content;
using Android.OS;
using Android.Widget;
using Telriria.Connect;
using Telriria.Helpers;
using Telriria.LogTracker.Entities.Cloud;
using Telriria.Models;
using Telriria.Providers;
using Telriria.Providers.Base;
using Telriria.Providers.FileVersioning;
using Telriria.RuleEngine;
using WelriLin;
using BluetoothHelperComponent;
using LogTracker;
using MockManager;
using SdkManager;
using SQLite;

namespace Telriria
{
    using FileProviderLib;
    using UrlFactoryLib;
    using Xamarin.Essentials;

    public class App : IKeyValueStorageHandler
    {
        #region STATIC

        public static bool UseMock = false;

        static readonly int DbSchemaVersion = LogTracker.Entities.BaseLogItem.Version;

        #region UrlFactory

        public static string EnvironmentKey => Telriria.Providers.CrossRegionParametersProvider.Params.BackendEnvironment;

        static string ConfigURLFilePath => $"{RegionDependentBasePath}/{CountryCrossBasePath}/urls/config.urls.json";

        static readonly Lazy<UrlFactory> _LazyUrlFactory = new Lazy<UrlFactory>(() =>
        {
            string filePath = ConfigURLFilePath;
            var configFileContent = new FileProvider().Load(filePath);
            var instance = UrlFactory.InitFromConfigFile(configFileContent);
            instance.SetEnvironment(EnvironmentKey);
            return instance;
        });

        public static UrlFactory UrlFactory => _LazyUrlFactory.Value;

        public static void RefreshUrlFactory()
        {
            string filePath = ConfigURLFilePath;
            var configFileContent = new FileProvider().Load(filePath);
            _LazyUrlFactory.Value.Refresh(EnvironmentKey, configFileContent);
        }
        #endregion

        #region ConnectionHandler
        static string ConnectionHandlerBasePath => $"{RegionDependentBasePath}/{CountryCrossBasePath}";

        static readonly Lazy<MyConnectionHandler> _LazyConnectionHandler = new Lazy<MyConnectionHandler>(() =>
        {
            HttpClient httpClient;

            if (UseMock)
            {
                var msgHandler = LocalHttpMessageHandler.InitFromConfigFile(ConnectionHandlerBasePath + "/mock/config.mock.json", ConnectionHandlerBasePath + "/mock");
                httpClient = new AHttpClient(msgHandler);
            }
            else
            {
                httpClient = new AHttpClient(new Xamarin.Android.Net.AndroidClientHandler());
            }

            return new MyConnectionHandler(httpClient);
        });

        public static Telriria.Connect.MyConnectionHandler ConnectionHandler => _LazyConnectionHandler.Value;

        public static void RefreshConnectionHandler()
        {
            if (UseMock)
            {
                var msgHandler = LocalHttpMessageHandler.InitFromConfigFile(ConnectionHandlerBasePath + "/mock/config.mock.json", ConnectionHandlerBasePath + "/mock");
                _LazyConnectionHandler.Value.RefreshClient(new AHttpClient(msgHandler));
            }
            else
            {
                _LazyConnectionHandler.Value.RefreshClient(new AHttpClient());
            }

        }
        #endregion

        #region LabelProvider

        static readonly Lazy<MyLabelProvider> _LazyLabelProvider = new Lazy<MyLabelProvider>(() =>
        {
            return new MyLabelProvider();
        });

        public static MyLabelProvider LabelProvider => _LazyLabelProvider.Value;

        #endregion

        #region targetUsageChange
        public static event Action TargetUsageDidChange;

        private static void UpdateUsageTarget()
        {
            if (SDKManager.Instance.PairedDevice != null)
            {
                Task.Run(async () =>
                {
                    try
                    {
                        var oldTarget = MyStorageManager.GetLastTargetUsage();
                        await App.ConnectionHandler.GetLastTargetUsage(SDKManager.Instance.PairedDevice?.Info);
                        var newTarget = MyStorageManager.GetLastTargetUsage();
                        App.Instance.Log($"UpdateTargetUsage oldTarget {oldTarget} - newTarget {newTarget}");
                        if (oldTarget != newTarget)
                        {
                            TargetUsageDidChange?.Invoke();
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Instance.Log(ex.ToString());
                    }
                });
            }
        }
        #endregion


        #region AppConfigurationChanged

        public static event Action AppConfigurationDidChange
        {
            add
            {
                value?.Invoke();
                _AppConfigurationDidChange += value;
            }
            remove => _AppConfigurationDidChange -= value;
        }
        private static event Action _AppConfigurationDidChange;

        private static void OnAppConfigurationChanged()
        {

        }


        #endregion

        #region Navigation
        public static StaticNavigationProvider ServicesNavigationProvider => NavigationModel.NavigationDescriptionBuilder._LazyServicesNavigationProvider.Value;
        public static StaticNavigationProvider SettingsNavigationProvider => NavigationModel.NavigationDescriptionBuilder._LazySettingsNavigationProvider.Value;
        public static StaticNavigationProvider HomeNavigationProvider => NavigationModel.NavigationDescriptionBuilder._LazyHomeNavigationProvider.Value;

        #endregion

        #region TipsProvider

        static readonly Lazy<MyBaseProvider<TipsModel>> _LazyTipsProvider = new Lazy<MyBaseProvider<TipsModel>>(() =>
        {
            return new MyBaseProvider<TipsModel>(new ProviderConfig(RegionType.RegionDependent, CountryType.CountryDependent, true), "tips", "tips.json");
        });

        public static MyBaseProvider<TipsModel> TipsProvider => _LazyTipsProvider.Value;

        #endregion

        #region Faqs
        public static MyBaseProvider<FaqList> FaqsProvider => _LazyFaqsProvider.Value;

        static readonly Lazy<MyBaseProvider<FaqList>> _LazyFaqsProvider = new Lazy<MyBaseProvider<FaqList>>(() =>
        {
            return new MyBaseProvider<FaqList>(new ProviderConfig(RegionType.RegionDependent, CountryType.CountryDependent, true), "faqs", "faqs.json");
        });
        #endregion

        #region RuleProvider

        static readonly Lazy<RuleProvider> _LazyRuleProvider = new Lazy<RuleProvider>(() =>
        {
            return new RuleProvider("Rules.json");
        });

        public static RuleProvider RuleProvider => _LazyRuleProvider.Value;

        #endregion

        #region TeaserProvider

        static readonly Lazy<MyBaseProvider<Teasers>> _LazyTeaserProvider = new Lazy<MyBaseProvider<Teasers>>(() =>
        {
            return new MyBaseProvider<Teasers>(new ProviderConfig(RegionType.RegionDependent, CountryType.CountryDependent, true), "companion", "getTeaser.json");
        });

        public static MyBaseProvider<Teasers> TeaserProvider => _LazyTeaserProvider.Value;

        #endregion

        #region InstructionProvider

        static readonly Lazy<MyBaseProvider<InstructionModel>> _LazyInstructionProvider = new Lazy<MyBaseProvider<InstructionModel>>(() =>
        {
            return new MyBaseProvider<InstructionModel>(new ProviderConfig(RegionType.RegionCross, CountryType.CountryCross, false), "Instructions", "instructions.json");
        });

        public static MyBaseProvider<InstructionModel> InstructionProvider => _LazyInstructionProvider.Value;

        #endregion

        #region LanguageCodeProvider

        static readonly Lazy<LanguageCodeProvider> _LazyLanguageCodeProvider = new Lazy<LanguageCodeProvider>(() =>
        {
            return new LanguageCodeProvider();
        });

        public static LanguageCodeProvider LanguageCodeProvider => _LazyLanguageCodeProvider.Value;

        #endregion

        #region VersionProvider

        static readonly Lazy<MyVersionProvider> _LazyVersionProvider = new Lazy<MyVersionProvider>(() =>
        {
            return new MyVersionProvider();
        });

        public static MyVersionProvider VersionProvider => _LazyVersionProvider.Value;

        #endregion

        #region VersionManager

        static readonly Lazy<VersionManager> _LazyVersionManager = new Lazy<VersionManager>(() =>
        {
            return new VersionManager();
        });

        public static VersionManager VersionManager => _LazyVersionManager.Value;

        #endregion

        #region ImageProvider

        static readonly Lazy<ImageProvider> _LazyImageProvider = new Lazy<ImageProvider>(() =>
        {
            return new ImageProvider();
        });

        public static ImageProvider ImageProvider => _LazyImageProvider.Value;

        #endregion

        #region ImageManager

        static readonly Lazy<ImageManager> _LazyImageManager = new Lazy<ImageManager>(() =>
        {
            return new ImageManager("imageStorage");
        });

        public static ImageManager ImageManager => _LazyImageManager.Value;
        #endregion

        #region UsageDistributionMatrixProvider 
        static readonly Lazy<UsageDistributionMatrixProvider> _LazyUsageDistributionMatrixProvider = new Lazy<UsageDistributionMatrixProvider>(() =>
        {
            return new UsageDistributionMatrixProvider();
        });

        public static UsageDistributionMatrixProvider UsageDistributionMatrixProvider => _LazyUsageDistributionMatrixProvider.Value;

        #endregion

        #region App
        static readonly Lazy<App> lazy = new Lazy<App>(() =>
        {
            return new App();
        });

        public static App Instance => lazy.Value;

        public static bool AnalyticsProd
        {
            get
            {
                if (Com.Adobe.Mobile.Config.DebugLogging.BooleanValue())
                {
                    return false;
                }

                return true;
            }
        }

        public static bool AppHasBeenUpdated = false;

        static App()
        {
            //migration from older version
            var currentAppVersion = new System.Version(AppVersion);
            var oldAppVersion = MyStorageManager.GetAppVersion();
            var oldAppLastVersion = MyStorageManager.GetAppLastVersion();

            if (oldAppLastVersion == new System.Version("1.0"))
            {
                if (oldAppVersion == new System.Version("1.0"))
                {
                    MyStorageManager.SaveAppLastVersion(currentAppVersion);
                } else
                {
                    MyStorageManager.SaveAppLastVersion(oldAppVersion);
                }
            }
            
            if (oldAppVersion != new System.Version("1.0"))
            {
                //update version
                if (currentAppVersion > oldAppVersion)
                {
                    OnAppHasBeenUpdated(oldAppVersion);
                    MyStorageManager.SaveAppLastVersion(oldAppVersion);
                }
            }
            MyStorageManager.SaveAppVersion(currentAppVersion);

            ///
            /// LOGGER
            /// 
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string databasePath = System.IO.Path.Combine(folder, "Telriria_Usage_DB.sqlite");
            
            LogItemsTracker.HandleSchemaVersion += (version, connection) => HandleDbSchemaVersionUpdate(version, connection);

            LogItemsTracker.OnUnrecoverableError += () =>
            {
                try
                {
                    System.IO.File.Delete(LogItemsTracker.PathToDatabase);

                    UiThreadRunner.Run(() =>
                    {
                        LogItemsTracker.PathToDatabase = databasePath;
                        return databasePath;
                    });

                }
                catch
                {

                }

            };
            LogItemsTracker.PathToDatabase = databasePath;

            ///
            /// AppConfigurationProvider
            /// 

            AppConfigurationProvider.Instance.ConfigurationDidChange += () => _AppConfigurationDidChange?.Invoke();

            ///
            /// handle change to existing configuration (default values or remote downloaded file)
            ///
            AppConfigurationDidChange += OnAppConfigurationChanged;

            //try to retrive for each request the config params
            Task.Run(async () => {

                var ruleRequest = TelririaRuleRequest.Instance;
                try
                {
                    
                    await App.ConnectionHandler.GetConfigParameters();

                }
                catch(Exception) { }

            });
        }

        private static int HandleDbSchemaVersionUpdate(int version, SQLiteConnection connection)
        {
            if (version > DbSchemaVersion)
            {
                throw new Exception($"Bad version number: {version}");
            }

            if (version <= 0)
            {
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Dwh.ControlCenterEvent>(connection))
                {
                    connection.BeginTransaction();
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN treble_start TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN treble_end TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN middle_start TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN middle_end TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN bass_start TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN bass_end TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN balance_start TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN balance_end TEXT;", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN personal_program_name TEXT;", "");
                    connection.Execute($"ALTER TABLE PRIVACY_POLICY ADD COLUMN consent_type TEXT;", "");
                    connection.Execute($"ALTER TABLE PRIVACY_POLICY ADD COLUMN consent_version TEXT;", "");
                    connection.Commit();
                }
            }

            if (version <= 1)
            {
                var language = App.LanguageCodeProvider.LanguageDescriptor.LanguageCode?.Replace("\"", "\"\"");
                var country = App.LanguageCodeProvider.LanguageDescriptor.CountryCode?.Replace("\"", "\"\"");
                connection.BeginTransaction();
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Dwh.Connection>(connection))
                {
                    connection.Execute($"ALTER TABLE CONNECTION ADD COLUMN country TEXT DEFAULT \"{country}\";", "");
                    connection.Execute($"ALTER TABLE CONNECTION ADD COLUMN language TEXT DEFAULT \"{language}\";", "");
                }

                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Dwh.ControlCenterEvent>(connection))
                {
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN country TEXT DEFAULT \"{country}\";", "");
                    connection.Execute($"ALTER TABLE CONTROL_CENTER ADD COLUMN language TEXT DEFAULT \"{language}\";", "");
                }

                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Dwh.HttpFailure>(connection))
                {
                    connection.Execute($"ALTER TABLE HTTP_FAILURE ADD COLUMN country TEXT DEFAULT \"{country}\";", "");
                    connection.Execute($"ALTER TABLE HTTP_FAILURE ADD COLUMN language TEXT DEFAULT \"{language}\";", "");
                }
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Dwh.PrivacyPolicy>(connection))
                {
                    connection.Execute($"ALTER TABLE PRIVACY_POLICY ADD COLUMN country TEXT DEFAULT \"{country}\";", "");
                    connection.Execute($"ALTER TABLE PRIVACY_POLICY ADD COLUMN language TEXT DEFAULT \"{language}\";", "");
                }
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Dwh.Store>(connection))
                {
                    connection.Execute($"ALTER TABLE STORE ADD COLUMN country TEXT DEFAULT \"{country}\";", "");
                    connection.Execute($"ALTER TABLE STORE ADD COLUMN language TEXT DEFAULT \"{language}\";", "");
                }
                connection.Commit();
            }

            if (version <= 2)
            {
                connection.BeginTransaction();
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Stats.UsageItem>(connection))
                {
                    string query = "DELETE FROM " + global::LogTracker.LogItemExtension.TableName<LogTracker.Entities.Stats.UsageItem>(connection) + ";";
                    connection.Execute(query);

                    connection.Execute("ALTER TABLE USAGEITEM ADD COLUMN appVersion TEXT;", "");
                }
                connection.Commit();

                MyStorageManager.ResetPartialUsageForSlot();
            }

            if (version <= 3)
            {
                connection.BeginTransaction();
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Cloud.CloudLogItem>(connection))
                {
                    connection.Execute("ALTER TABLE CLOUDLOGITEM ADD COLUMN rating_given TEXT;", "");
                }
                connection.Commit();
            }

            if (version <= 4)
            {
                connection.BeginTransaction();
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Cloud.CloudLogItem>(connection))
                {
                    connection.Execute("ALTER TABLE CLOUDLOGITEM ADD COLUMN usage_timestamp TEXT;", "");
                }
                connection.Commit();
            }
          
            if (version <= 4)
            {

                connection.BeginTransaction();
                if (global::LogTracker.LogItemExtension.TableExists<LogTracker.Entities.Dwh.Connection>(connection))
                {
                    connection.Execute($"ALTER TABLE CONNECTION ADD COLUMN detailed_state TEXT;", "");
                    connection.Execute($"ALTER TABLE CONNECTION ADD COLUMN fitted_as TEXT;", "");
                }
                connection.Commit();

            }   
            
            return Math.Max(version, DbSchemaVersion);
        }

        private App()
        {
            
        }

        #region SDKHandling
        private async Task InitializeSDKManager()
        {
            try
            {
                //register to busines logic
                SDKManager.Instance.KeyValueStorageHandler = this;
                Taltalin.Sdk.TaltalinManufacturer.Register(ConditionalLogicProvider.Logics.SdkManagerBrand);

                if (ConditionalLogicProvider.Logics.SdkManagerBrand != Brand.elroto)
                {
                    Norlebex.Sdk.NorlebexManufacturer.Register();
                    Belmerex.Sdk.BelmerexManufacturer.Register();
                    Dranoza.Sdk.GnManufacturer.Register();
                }



                await SDKManager.Instance.Init();
            }
            catch (Exception ex)
            {
                this.Log("Error while registering sdks");
                this.Log($"{ex}");
            }
        }



        #region KeyValueStorage for sdk
        void IKeyValueStorageHandler.Save(string key, string value)
        {
            MyStorageManager.SaveSdkManagerData(key, value);
        }

        string IKeyValueStorageHandler.Load(string key)
        {
            return MyStorageManager.GetSdkManagerData(key);
        }
        #endregion

        #endregion

        public void Started()
        {
            Telriria.LogTracker.Uploader.FlushAsync(false);

            //refresh store
            Task.Run(async () =>
            {
                Account account = MyStorageManager.RetrieveAccount();
                if (account != null && account.FavouriteStore != null)
                {
                    Models.Store storeDetails = null;
                    try
                    {
                        storeDetails = await ConnectionHandler.GetStoreDetails(account.FavouriteStore.Type, account.FavouriteStore.ShopNumber);
                    }
                    catch (Exception)
                    {
                    }

                    if (storeDetails == null)
                        return;

                    account.FavouriteStore = storeDetails;
                    MyStorageManager.SaveAccount(account);
                }
            });

            if (!LanguageCodeProvider.IsFirstSetup())
            {
                AssetDownloadHelper.Instance.DownloadAssetsAsync();
            }

            ///
            /// app start
            if (PrivacyPolicyGroup.IsPrivacyPolicyAccepted)
            {
                Task.Run(async () =>
                {
                    try
                    {
                        await ConnectionHandler.RegisterAppStart();
                    }
                    catch (Exception ex)
                    {
                        App.Instance.Log($"{ex}");
                    }
                });
            }

            ///
            /// get target usage
            if (SDKManager.Instance.PairedDevice != null)
            {
                UpdateUsageTarget();
            }

            ///
            /// rfu
            Task.Run(async () =>
            {
                try
                { 
                    RFUStatusRetry lastFailedRFURetry = MyStorageManager.GetRFURetryLogUpdateList();
                    if (lastFailedRFURetry != null)
                    {
                        await CloudHelper.Instance.RetryLogUpdate(lastFailedRFURetry, SDKManager.Instance.PairedDevice.CloudHelperHIDataModel);
                    }
                }
                catch (Exception ex)
                {
                    App.Instance.Log(ex.ToString());
                }
            });

            ///
            /// RegisterDevice
            /// 
            try
            {
                if (!LanguageCodeProvider.IsFirstSetup())
                {
                    ConnectionHandler.UpdateDeviceRegistration(SDKManager.Instance.PairedDevice?.CloudHelperHIDataModel);
                }
            }
            catch (Exception ex)
            {
                App.Instance.Log(ex.ToString());
            }

            ///
            /// send GetDistributionMatrix
            /// 

            var lastDateUpdate = MyStorageManager.GetDistributionMatrixSavedDate();
            var now = DateTime.UtcNow;
            var matrixVersionDaysTrigger = Convert.ToDouble(AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.DistributionMatrixUpdateFrequency));
            var matrixVersionDays = now.Subtract(lastDateUpdate).TotalDays;
            if (matrixVersionDays > matrixVersionDaysTrigger)
            {
                if (SDKManager.Instance.PairedDevice?.Info != null)
                {
                    Task.Run(async () =>
                    {
                        try
                        {
                            await ConnectionHandler.GetUsageDistributionMatrix(SDKManager.Instance.PairedDevice.Info);
                        }
                        catch (Exception ex)
                        {
                            Instance.Log(ex.ToString());
                        }
                    });
                }              
            }                      
        }

        public void GoingBackground()
        {
            SDKManager.Instance.OnGoingBackground();

            if (SDKManager.Instance.PairedDevice?.ConnectionState == ConnectionState.Connected)
            {
                Telriria.Helpers.HearingAidPositionTracker.Instance.Save();
            }
        }

        public void GoingForeground()
        {
            SDKManager.Instance.OnGoingForeground();

        }

        #endregion

        public static string AppVersion => AppInfo.VersionString;
        public static string AppVersionWithDots()
        {
            return AppInfo.VersionString.Replace(".", "-");
        }
        public static string AppVersionCode => AppInfo.BuildString;
        public static string BundleName => AppInfo.PackageName;

        public static string RegionCode => LanguageCodeProvider.LanguageDescriptor.RegionCode ?? "";
        public static string CountryCode => LanguageCodeProvider.LanguageDescriptor.CountryCode ?? "";

        public static string RegionDependentBasePath => $"region-{RegionCode}";
        public static string RegionCrossBasePath => $"region-cross";

        public static string CountryDependentBasePath => $"country-{CountryCode}";
        public static string CountryCrossBasePath => $"country-cross";

        public static bool IsDebug
        {
            get
            {
                bool debug = false;
#if DEBUG
                debug = true;
#endif
                return debug;
            }
        }
        #region onUpdateApp

        private static void OnAppHasBeenUpdated(System.Version fromVersion)
        {
            AppHasBeenUpdated = true;

            if (fromVersion < new System.Version(2, 0, 5))
            {
                //the user was running the pairing flow
                if (MyStorageManager.GetOnboardingPairingFlowStarted())
                {
                    //start again the pairing
                    MyStorageManager.PairingFlowEnded();
                }
            }
        }
        #endregion

        #region LanguageeManagement

        private static void LanguageCodeProvider_LanguageChanged((LanguageCodeDescriptor oldLanguage, LanguageCodeDescriptor newLanguage) obj)
        {
            if (obj.oldLanguage.CountryLanguageCode != obj.newLanguage.CountryLanguageCode)
            {
                //resetTeasers
                MyStorageManager.ResetTeasers();
            }
        }

        #endregion

        #region Application initalization functions
        public static async Task Initialize()
        {

            App.Instance.Log("started EnvironmentKey " + EnvironmentKey);
            //register to SDKs
            await Instance.InitializeSDKManager();

            EvaluateBluetoothState();

            SDKManager.Instance.OnGoingForeground();

            App.VersionManager.InitFromStaticVersionCollection();
            Telriria.Models.WhatsNew.Setup();

            Telriria.Helpers.HearingAidPositionTracker.Instance.Start();

            // Each app launch runs this: the handlers of an earlier launch are taken off first, so
            // the process holds one of each.
            LanguageCodeProvider.LanguageChanged -= LanguageCodeProvider_LanguageChanged;
            LanguageCodeProvider.LanguageChanged += LanguageCodeProvider_LanguageChanged;
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Instance_HelperStateChanged;
            SDKManagerPairingHelper.Instance.HelperStateChanged += Instance_HelperStateChanged;

        }

        private static void EvaluateBluetoothState()
        {
            if ((DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version.Major < 13) || DeviceInfo.Platform == DevicePlatform.Android)
            {
                BluetoothHelper.Instance.StartMonitoringState();
                return;
            }
            //else check if authorization is not unknown to know if the permission dialog is been shown
            if (BluetoothHelper.Instance.Authorization != BluetoothHelperAuthorization.Unknown)
            {
                BluetoothHelper.Instance.StartMonitoringState();
            }
        }

        private static void Instance_HelperStateChanged(SDKManagerPairingHelperState helperState)
        {
            if (helperState == SDKManagerPairingHelperState.HearingSystemPairingCompleted || helperState == SDKManagerPairingHelperState.HearingSystemPairingForgotten)
            {
                Telriria.App.ConnectionHandler.UpdateDeviceRegistration(SDKManager.Instance.PairedDevice?.CloudHelperHIDataModel);
            }
            if (helperState == SDKManagerPairingHelperState.HearingSystemPairingCompleted)
            {
                App.UpdateUsageTarget();
            }
        }

        #endregion

        #endregion



    }
}
