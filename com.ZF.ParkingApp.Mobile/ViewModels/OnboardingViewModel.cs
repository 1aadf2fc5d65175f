/*
 * Steps through onboarding with one counter, CurrentIndex, which each Next tap raises by one.
 * Initialize resets it to 0. The first three taps only advance it, the fourth requests location
 * permission and the fifth asks for the user's first name. The sixth marks onboarding done and
 * replaces the app's main page with the configured default view. Any exception is passed to the
 * error handler.
 */
using banditoth.MAUI.MVVM.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using com.ZF.ParkingApp.Mobile.Interfaces;
using System.Windows.Input;
using com.ZF.ParkingApp.Mobile.Enumerations;
using Microsoft.Maui.ApplicationModel.Communication;
using banditoth.MAUI.Multilanguage.Interfaces;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace com.ZF.ParkingApp.Mobile.ViewModels;

public partial class OnboardingViewModel : BaseViewModel
{
    private const int _maxPagesCount = 3;
    private readonly IUserConfiguration _configuration;
    private readonly IErrorHandler _errorHandler;
    private readonly INavigator _navigator;
    private readonly IPopups _popups;
    private readonly IPageCache _pageCache;
    private readonly ITranslator _translator;
    private readonly IUserConfiguration _userConfiguration;

    [ObservableProperty] private int _currentIndex;

    public OnboardingViewModel(IErrorHandler errorHandler, IUserConfiguration userConfiguration,
        INavigator navigator, IUserConfiguration configuration, ITranslator translator, IPopups popups, IPageCache pageCache)
    {
        _errorHandler = errorHandler;
        _userConfiguration = userConfiguration;
        _navigator = navigator;
        _configuration = configuration;
        _translator = translator;
        _popups = popups;
        _pageCache = pageCache;
    }

    public ICommand NextCommand => new AsyncRelayCommand(NavigateNext);

    public void Initialize()
    {
        CurrentIndex = 0;
    }

    private async Task NavigateNext()
    {
        try
        {
            // The increment comes before the switch and is not undone on failure, so if the name
            // prompt throws, the next tap goes straight to finishing.
            CurrentIndex++;

            // Taps after the sixth match no case and only raise the counter.
            switch (CurrentIndex)
            {
                case 4:
                    // The returned permission status is not read, so onboarding continues whether
                    // access was granted or denied.
                    await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    break;
                case 5:
                    var answer = await _popups.DisplayPrompt(_translator.GetTranslation("SettingsViewModel_ChangeName_Title"),
                                                            _translator.GetTranslation("SettingsViewModel_ChangeName_Content"),
                                                            "Albert");

                    _configuration.UserFirstName = answer;
                    break;
                case 6:
                    _userConfiguration.HasCompletedOnboardingWizard = true;

                    // Each known DefaultView wraps its cached page in a new NavigationPage as the
                    // root; any other value throws and reaches the catch block with the wizard
                    // already marked complete.
                    Application.Current.MainPage = _configuration.DefaultView switch
                    {
                        DefaultViewType.Map => new NavigationPage(_pageCache.GetPage(CachedPageType.Map)),
                        DefaultViewType.Plant => new NavigationPage(_pageCache.GetPage(CachedPageType.Plant)),
                        DefaultViewType.List => new NavigationPage(_pageCache.GetPage(CachedPageType.List)),
                        _ => throw new Exception("Unknown default view type: " + _configuration.DefaultView)
                    };
                    break;
            }
        }
        catch (Exception ex)
        {
            await _errorHandler.HandleException(ex, "Could not finish onboarding, exception occured, ");
        }
    }
}
