/*
 * Boots the MAUI app: the constructor shows a plain placeholder page, applies the culture, picks
 * the start page from stored settings and hands it to an asynchronous status check, which swaps
 * the page in once the backend answers. While the backend reports maintenance or a required
 * update, the check keeps showing popups and asking again, so the start page appears only after
 * some other answer. MauiProgram builds the dependency container whose singletons the constructor
 * receives. It keeps the resulting service provider in a static property and relays the app's
 * sleep and resume callbacks to static events.
 */
using banditoth.MAUI.Multilanguage;
using banditoth.MAUI.Multilanguage.Interfaces;
using banditoth.MAUI.MVVM;
using banditoth.MAUI.MVVM.Interfaces;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;
using com.ZF.ParkingApp.Mobile.Services;
using com.ZF.ParkingApp.Mobile.ViewModels;
using com.ZF.ParkingApp.Mobile.Views;
using Microsoft.Extensions.Logging;
using System.Globalization;

namespace com.ZF.ParkingApp.Mobile
{
    public partial class App : Application
    {
        private readonly ITranslator _translator;
        private readonly IParkingAppBackend _api;
        private readonly IPopups _popups;

        /// <summary>
        /// Services come from the container built in CreateMauiApp; the three stored in fields are
        /// used later by the status check.
        /// </summary>
        public App(INavigator navigator, IUserConfiguration configuration, ITranslator translator, IPageCache pageCache, IParkingAppBackend api, IPopups popups)
        {
            // Init Visual Elements
            InitializeComponent();

            _translator = translator;
            _api = api;
            _popups = popups;

            try
            {
                // Declare Basic App Behavior
                UserAppTheme = AppTheme.Light;
                // Placeholder shown until CheckVersionAndInfo assigns the chosen page; while the
                // check keeps repeating, the user stays on this page.
                MainPage = new BaseView()
                {
                    BackgroundColor = Color.FromArgb("041947"),
                };

                // Setup Culture
                if (!configuration.UserChangedCulture)
                    translator.SetCurrentCulture(Thread.CurrentThread.CurrentCulture);
                else
                    translator.SetCurrentCulture(new CultureInfo(configuration.Culture));

                // Show Startup Page
                Page pageToLoad =
                    !configuration.HasCompletedOnboardingWizard ? new NavigationPage(navigator.GetInstance<OnboardingViewModel>()) :
                    (configuration.DefaultView switch
                    {
                        DefaultViewType.Map => pageCache.GetPage(CachedPageType.Map),
                        DefaultViewType.Plant => pageCache.GetPage(CachedPageType.Plant),
                        DefaultViewType.List => pageCache.GetPage(CachedPageType.List),
                        _ => throw new Exception("Unknown default view type: " + configuration.DefaultView.ToString()),
                    });

                // Check App Status
                _ = CheckVersionAndInfo(pageToLoad);
            }
            catch (Exception ex)
            {
                // Fallback for any failure above, such as an unknown DefaultView value: the
                // exception text becomes the whole UI and no status check is started.
                MainPage = new ContentPage
                {
                    Content = new Label() { Text = ex.ToString() }
                };
            }
        }

        /// <summary>
        /// Asks the backend about this app version, then sets pageToLoad as MainPage unless the
        /// status calls for another check; a null page leaves the current MainPage. It is started
        /// without await, so the constructor returns first.
        /// </summary>
        private async Task CheckVersionAndInfo(Page? pageToLoad)
        {
            try
            {
                var apiCheckResponse = await _api.GetVersionInfo(AppInfo.VersionString);

                switch (apiCheckResponse.Status)
                {
                    case AppStatus.UP_TO_DATE:
                        //do nothing, app should continue;
                        break;
                    case AppStatus.UNDER_MAINTENANCE:
                        await _popups.DisplayAlert(_translator.GetTranslation(nameof(Translations.ParkingAppTranslations.AppStatus_Maintenance_Title)),
                                                   _translator.GetTranslation(nameof(Translations.ParkingAppTranslations.AppStatus_Maintenance_Message)),
                                                   _translator.GetTranslation(nameof(Translations.ParkingAppTranslations.AppStatus_Maintenance_Button)));
                        // Each repeat waits for the alert to be dismissed before asking the
                        // backend again, so the user sets the pace; it ends only when a different
                        // status comes back.
                        await CheckVersionAndInfo(pageToLoad); // recursively check again, in case of continuing maintenance, show info again
                        return;
                    case AppStatus.UPDATE_REQUIRED:
                        await _popups.DisplayAlert(_translator.GetTranslation(nameof(Translations.ParkingAppTranslations.AppStatus_UpdateRequired_Title)),
                                                   _translator.GetTranslation(nameof(Translations.ParkingAppTranslations.AppStatus_UpdateRequired_Message)),
                                                   _translator.GetTranslation(nameof(Translations.ParkingAppTranslations.AppStatus_UpdateRequired_Button)));

                        // Opens the store listing: Android gets the Play Store link and every
                        // other platform gets the App Store link; the TryOpenAsync result is
                        // discarded.
                        if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                            _ = await Launcher.TryOpenAsync("https://play.google.com/store/apps/details?id=com.ZF.ParkingApp");
                        else
                            _ = await Launcher.TryOpenAsync("https://apps.apple.com/my/app/zf-parking/id0000000000");

                        // As with maintenance, the page is never shown while the backend keeps
                        // answering UPDATE_REQUIRED.
                        await CheckVersionAndInfo(pageToLoad); // recursively check again, in case of staying on old version, dont let user use app
                        return;
                    // BLOCKED, WARNING_INFO and unlisted statuses reach the page assignment below
                    // just as UP_TO_DATE does.
                    case AppStatus.BLOCKED:
                        break;
                    case AppStatus.WARNING_INFO:
                        break;
                    default:
                        break;
                }
                if (pageToLoad != null)
                    MainPage = pageToLoad;
            }
            catch (Exception e)
            {
                // Failures from the request or the popups land here; the message is shown and the
                // start page still loads. A failure inside a repeated call is handled by that
                // call's own catch.
                await _popups.DisplayAlert("Oops", "The app has crashed. reason:" + e.Message, "Understood");
                if (pageToLoad != null)
                    MainPage = pageToLoad;
            }
        }

        protected override void OnSleep()
        {
            // Subscribers are notified before the base handler runs.
            MauiProgram.SleepApplication();
            base.OnSleep();
        }

        protected override void OnResume()
        {
            MauiProgram.ResumeApplication();
            base.OnResume();
        }
    }

    //Event-Based approach for sleep etc
    public static class MauiProgram
    {
        //Sleep and resume event publishers
        public static event Action OnAppResumed;
        public static event Action OnAppSleeped;

        public static void ResumeApplication()
        {
            // Null-conditional invoke: with no subscribers, raising the event does nothing.
            OnAppResumed?.Invoke();
        }

        public static void SleepApplication()
        {
            OnAppSleeped?.Invoke();
        }

        /// <summary>
        /// Null until CreateMauiApp has built the app.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }

        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            // The multilanguage setup points the translator at the translation resources used for
            // the culture and popup texts.
            builder
                .UseMauiApp<App>()
                .ConfigureMultilanguage(config => config.UseResource(Translations.ParkingAppTranslations.ResourceManager))
                .ConfigureMvvm(config =>
                {
                    // Pairs each view model with its view, which lets the navigator build the
                    // onboarding page from OnboardingViewModel in the App constructor.
                    config.Register<OnboardingViewModel, OnboardingView>();
                    config.Register<ParkingPlaceListViewModel, ParkingPlaceListView>();
                    config.Register<ParkingPlaceMapViewModel, ParkingPlaceMapView>();
                    config.Register<PlantListViewModel, PlantListView>();
                    config.Register<SettingsViewModel, SettingsView>();
                    config.Register<ParkingPlaceDetailViewModel, ParkingPlaceDetailView>();
                    config.Register<AttachmentBrowserViewModel, AttachmentBrowserView>();
                    config.Register<WebViewViewModel, WebViewView>();
                });

            // Each service is a singleton, so App and every other consumer share one instance for
            // the app's lifetime.
            builder.Services.AddSingleton<IUserConfiguration, PreferencesUserConfigurationService>();
            builder.Services.AddSingleton<IAnalytics, AppCenterAnalyticsService>();
            builder.Services.AddSingleton<IErrorHandler, ErrorHandlerService>();
            builder.Services.AddSingleton<IPopups, PopupService>();
            builder.Services.AddSingleton<IObjectMapper, JsonObjectMapper>();
            builder.Services.AddSingleton<IPageCache, MemoryPageCacheService>();
            builder.Services.AddSingleton<IParkingAppBackend, HttpParkingAppBackendApiService>();
            builder.Logging.AddDebug();

            var app = builder.Build();
            // Stored after Build so code outside constructor injection can resolve services.
            ServiceProvider = app.Services;
            return app;
        }
    }
}
