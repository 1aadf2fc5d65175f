/*
 * Drives a settings screen where the user changes language, default view, backend address and
 * first name, opens legal, privacy, contact and profile pages, and emails support. Each command
 * follows the same pattern: lock the UI, track an analytics event, do the work, send any exception
 * to the error handler, and unlock the UI in finally. Language and default-view choices are stored
 * in user configuration and mirrored as captions in SelectedLanguage and SelectedViewType.
 * Changing language or name clears the page cache, and the constructor seeds both captions from
 * the current culture and configuration.
 */
using System.Windows.Input;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;
using com.ZF.ParkingApp.Mobile.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using banditoth.MAUI.MVVM.Interfaces;
using banditoth.MAUI.Multilanguage.Interfaces;
using Microsoft.Maui.ApplicationModel.Communication;
using DataTransfer = Microsoft.Maui.ApplicationModel.DataTransfer;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
    public partial class SettingsViewModel : BaseViewModel
    {
        private readonly IAnalytics _analytics;
        private readonly IUserConfiguration _configuration;
        private readonly INavigator _navigator;
        private readonly IPageCache _pageCache;
        private readonly IErrorHandler _errorHandler;
        private readonly IPopups _popups;
        private readonly ITranslator _translator;

        [ObservableProperty]
        private string? _selectedLanguage;

        [ObservableProperty]
        private string? _selectedViewType;

        /// <summary>
        /// Expression-bodied, so a new list is built on every access. Tags are two-letter culture
        /// codes, which OnLanguageSelected compares with the code it is given.
        /// </summary>
        private IEnumerable<ActionSheetItem> _availableLanguages =>
            new List<ActionSheetItem>
            {
                new ActionSheetItem("English", "en"),
                new ActionSheetItem("Deutsch", "de"),
            };
        
        /// <summary>
        /// Rebuilt on every access, so captions are translated with the translator's current
        /// culture. This lets SwitchLanguage refresh SelectedViewType in the new language.
        /// </summary>
        private IEnumerable<ActionSheetItem> _availableViewTypes =>
            new List<ActionSheetItem>
            {
                new ActionSheetItem(_translator.GetTranslation("SettingsViewModel_AvailableViewType_Map"), DefaultViewType.Map),
                new ActionSheetItem(_translator.GetTranslation("SettingsViewModel_AvailableViewType_List"), DefaultViewType.List),
                new ActionSheetItem(_translator.GetTranslation("SettingsViewModel_AvailableViewType_Plant"), DefaultViewType.Plant),
            };

        public SettingsViewModel(
            IAnalytics analytics,
            IErrorHandler errorHandler,
            ITranslator translator,
            IPopups popups,
            IUserConfiguration configuration,
            INavigator navigator,
            IPageCache pageCache)
        {
            _analytics = analytics;
            _errorHandler = errorHandler;
            _translator = translator;
            _popups = popups;
            _configuration = configuration;
            _navigator = navigator;
            _pageCache = pageCache;

            // Passing false keeps the configuration unchanged when the current culture is already
            // supported. A culture such as "fr" matches no tag, which leaves SelectedLanguage
            // null.
            OnLanguageSelected(_translator.CurrentCulture.TwoLetterISOLanguageName, updateInConfig: false);
            if (SelectedLanguage == null)
            {
                // Fallback for an unsupported culture: English is applied to the translator and
                // saved to configuration.
                OnLanguageSelected(new System.Globalization.CultureInfo("en").TwoLetterISOLanguageName, updateInConfig: true);
            }

            OnDefaultViewSelected(_configuration.DefaultView, updateInConfig: false);
        }

        public string UserFirstName => _configuration.UserFirstName;

        /// <summary>
        /// Each of these getters builds a new command object on every read.
        /// </summary>
        public ICommand ChangeNameCommand => new AsyncRelayCommand(ChangeName);
        public ICommand OpenPrivacyPolicyCommand => new AsyncRelayCommand(OpenPrivacyPolicyPage);
        public ICommand OpenContactsPageCommand => new AsyncRelayCommand(OpenContactsPage);
        public ICommand OpenProfilePageCommand => new AsyncRelayCommand(OpenProfilePage);
        public ICommand SwitchLanguageCommand => new AsyncRelayCommand(SwitchLanguage);
        public ICommand SwitchDefaultViewCommand => new AsyncRelayCommand(SwitchDefaultView);
        public ICommand SwitchEnvironmentCommand => new AsyncRelayCommand(SwitchEnvironment);
        public ICommand OpenLegalsCommand => new AsyncRelayCommand(OpenLegals);
        public ICommand WriteEmailToTechnicalDepartmentCommand => new AsyncRelayCommand(WriteEmailToTechnicalDepartment);
        public ICommand WriteEmailToProductOwnerCommand => new AsyncRelayCommand(WriteEmailToProductOwner);
        /// <summary>
        /// Pops whichever page is on top; the contacts page is bound to this view model, so it can
        /// pop itself.
        /// </summary>
        public ICommand GoBackFromContactsPageCommand => new AsyncRelayCommand(Navigation.PopAsync);

        public string VersionCode => Microsoft.Maui.ApplicationModel.AppInfo.VersionString;


        private async Task OpenLegals()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("OpenLegals");
                await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(
                    "https://www.company.example/site/meta/en/data_protection.html",
                    Microsoft.Maui.ApplicationModel.BrowserLaunchMode.External);
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not open legals, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_LegalsOpen"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task WriteEmailToTechnicalDepartment()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("ContactTechnical");
                // If composing fails, the catch block shows the error and then copies the address
                // to the clipboard. The UI stays locked during that fallback, because unlocking
                // happens only in finally.
                await Email.ComposeAsync(new EmailMessage
                {
                    To = new List<string> { "it-support@company.example" },
                    Subject = "ZF Parking " + VersionCode + " - Technical help"
                });
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not compose mail to technical department, exception occured.");
                await CopyToClipboard("it-support@company.example");
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task WriteEmailToProductOwner()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("ContactProductOwner");
                await Email.ComposeAsync(new EmailMessage
                {
                    To = new List<string> { "mobility@company.example" },
                    Subject = "Suggestion on: ZF Parking " + VersionCode,
                });
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not compose mail to product owner, exception occured.");
                await CopyToClipboard("mobility@company.example");
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        /// <summary>
        /// Has its own try/catch, so a clipboard or alert failure is reported here and never
        /// escapes into the calling catch block.
        /// </summary>
        private async Task CopyToClipboard(string text)
        {
            try
            {
                await DataTransfer.Clipboard.Default.SetTextAsync(text);
                await _popups.DisplayAlert(
                    _translator.GetTranslation("SettingsViewModel_ClipBoardPopup_Title"),
                    _translator.GetTranslation("SettingsViewModel_ClipBoardPopup_Content"),
                    _translator.GetTranslation("SettingsViewModel_ClipBoardPopup_Confirm"));
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not copy text to clipboard, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_ClipBoard"));
            }
        }

        private async Task SwitchEnvironment()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("SwitchEnvironment");
                var selectedItem = await _popups.DisplayActionSheet(
                    _translator.GetTranslation("SettingsViewModel_SwitchBackend_Title"),
                    _translator.GetTranslation("SettingsViewModel_SwitchBackend_Cancel"),
                    _translator.GetTranslation("SettingsViewModel_SwitchBackend_Content"),
                    new ActionSheetItem[]
                    {
                        new ActionSheetItem(
                            _translator.GetTranslation("SettingsViewModel_SwitchBackend_Backend_Development"),
                            "https://parking-dev.example"),
                        new ActionSheetItem(
                            _translator.GetTranslation("SettingsViewModel_SwitchBackend_Backend_Prod"),
                            "https://parking.example"),
                        new ActionSheetItem(
                            _translator.GetTranslation("SettingsViewModel_SwitchBackend_Backend_Localhost"),
                            "http://localhost:5006/")
                    });

                // A null result means the sheet was dismissed without a choice. The return still
                // passes through finally, so the UI is unlocked.
                if (selectedItem == null)
                {
                    return;
                }

                // The tag is always one of the three address strings built above, so the cast
                // holds.
                _configuration.BackendUrl = (string)selectedItem.Tag;
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not switch environment, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_EnvSwitch"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task SwitchLanguage()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("SwitchLanguage");

                var selectedItem = await _popups.DisplayActionSheet(
                    _translator.GetTranslation("SettingsViewModel_SwitchLanguage_Title"),
                    _translator.GetTranslation("SettingsViewModel_SwitchLanguage_Cancel"),
                    _translator.GetTranslation("SettingsViewModel_SwitchLanguage_Content"),
                    _availableLanguages.ToArray());

                if (selectedItem == null)
                {
                    return;
                }

                // Tags in the language sheet are culture strings, so the as-cast yields "en" or
                // "de".
                OnLanguageSelected(selectedItem.Tag as string, updateInConfig: true);
                // Re-reads the stored view without saving it, so SelectedViewType gets its caption
                // in the newly applied language.
                OnDefaultViewSelected(_configuration.DefaultView, updateInConfig: false);
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not switch language, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_LangSwitch"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        /// <summary>
        /// Sets SelectedLanguage to the display caption, such as "Deutsch", rather than the code.
        /// When updateInConfig is true, it also applies the culture to the translator and saves it.
        /// The page cache is cleared on every call, including the two calls made from the
        /// constructor.
        /// </summary>
        private void OnLanguageSelected(string? culture, bool updateInConfig)
        {
            // A culture with no matching tag gives null, which the constructor checks to trigger
            // its English fallback.
            SelectedLanguage = _availableLanguages.FirstOrDefault(z => z.Tag as string == culture)?.Caption;
            if (updateInConfig)
            {
                _translator.SetCurrentCulture(new System.Globalization.CultureInfo(culture));
                _configuration.Culture = culture!;
            }
            _pageCache.ClearPageCache();
        }

        private async Task SwitchDefaultView()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("SwitchDefaultViewType");

                var selectedItem = await _popups.DisplayActionSheet(
                    _translator.GetTranslation("SettingsViewModel_SwitchDefaultView_Title"),
                    _translator.GetTranslation("SettingsViewModel_SwitchDefaultView_Cancel"),
                    _translator.GetTranslation("SettingsViewModel_SwitchDefaultView_Content"),
                    _availableViewTypes.ToArray());

                if (selectedItem == null)
                {
                    return;
                }

                // The tags in this sheet are DefaultViewType values from _availableViewTypes, so
                // the unboxing cast matches.
                OnDefaultViewSelected((DefaultViewType)selectedItem.Tag, updateInConfig: true);
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not switch default view, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_DefaultViewSwitch"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }
    
        private async Task OpenPrivacyPolicyPage()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("OpenPrivacyPolicy");
                // The asset name joins the platform, "Privacy" and the language caption. For
                // example, Android with "Deutsch" selected gives "AndroidPrivacyDeutsch.html".
                await Navigation.PushAsync(_navigator.GetInstance<WebViewViewModel>(
                    (vm, view) => vm.InitializeFromAssetFile($"{Microsoft.Maui.Devices.DeviceInfo.Platform}Privacy{SelectedLanguage}.html",
                        _translator.GetTranslation("SettingsViewModel_PrivacyPolicy_Title")),
                    true));
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not open privacy policy page, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_OpenPrivacyPolicy"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }
    
        private async Task OpenContactsPage()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("OpenContacts");
                // The contacts page is bound to this same instance, so it uses these commands and
                // this state.
                await Navigation.PushAsync(new ContactView { BindingContext = this });
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not switch default view, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_ProfileOpen"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task OpenProfilePage()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("OpenProfile");
                // Like the contacts page, the profile page shares this instance, so ChangeName
                // updates it directly.
                await Navigation.PushAsync(new ProfileView { BindingContext = this });
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not switch default view, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_ProfileOpen"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task ChangeName()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("ChangeNameFromSettings");
                string? result = await _popups.DisplayPrompt(
                    _translator.GetTranslation("SettingsViewModel_ChangeName_Title"),
                    _translator.GetTranslation("SettingsViewModel_ChangeName_Content"),
                    "Albert",
                    UserFirstName);

                // Null is treated as a cancelled prompt. An empty string is not null, so it is
                // saved as the name.
                if (result == null)
                {
                    return;
                }

                OnUserFirstNameChanged(result);
                // Cleared after the name is saved, so pages built later pick up the new name.
                _pageCache.ClearPageCache();
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not switch default view, exception occured.", _translator.GetTranslation("Error_SettingsViewModel_DefaultViewSwitch"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        /// <summary>
        /// UserFirstName reads straight from configuration and has no backing field, so the change
        /// notification must be raised by hand for bindings to refresh.
        /// </summary>
        private void OnUserFirstNameChanged(string result)
        {
            _configuration.UserFirstName = result;
            OnPropertyChanged(nameof(UserFirstName));
        }

        private void OnDefaultViewSelected(DefaultViewType viewType, bool updateInConfig)
        {
            // Unboxes each tag and compares it with the requested view. An unlisted value leaves
            // SelectedViewType null.
            SelectedViewType = _availableViewTypes.FirstOrDefault(z => (DefaultViewType)z.Tag == viewType)?.Caption;
            if (updateInConfig)
            {
                _configuration.DefaultView = viewType;
            }
        }
    }
}
