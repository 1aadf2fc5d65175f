/*
 * Provides a four-tab bottom bar (List, Map, More, Plant). Tapping a tab replaces the
 * application's main page with one taken from the page cache and records an analytics event. The
 * two-way bindable SelectedItemIndex drives highlighting: when it changes, the matching tab's icon
 * and label take the app's Primary resource color. Services come through the parameterised
 * constructor, or from the app-wide service provider when the control is created with no
 * arguments. Navigation failures go to the error handler with a translated message for the user.
 */
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;
using banditoth.MAUI.MVVM.Interfaces;
using banditoth.MAUI.Multilanguage.Interfaces;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class BottomNavigationBar : ContentView {
    /// <summary>
    /// Runs on each change of SelectedItemIndex. Index 0 maps to List, 1 to Map, 2 to More and 3 to
    /// Plant, and any other non-negative value changes nothing. Only the tab for the new index is
    /// recolored here.
    /// </summary>
    static void OnSelectedItemIndexPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
        if (bindable is BottomNavigationBar navigationBar && newValue is int i) {
            // Negative values, such as the default of -1, mean no selection, so nothing is
            // colored.
            if (i < 0) {
                return;
            }

            Application.Current.Resources.TryGetValue("Primary", out object? primaryColor);
            // If the Primary resource is missing or is not a Color, color is null and that null is
            // what gets assigned.
            Color? color = primaryColor as Color;
            switch (i) {
                case 0:
                    navigationBar.ListIcon.TextColor = color;
                    navigationBar.ListLabel.TextColor = color;
                    break;
                case 1:
                    navigationBar.MapIcon.TextColor = color;
                    navigationBar.MapLabel.TextColor = color;
                    break;
                case 2:
                    navigationBar.MoreIcon.TextColor = color;
                    navigationBar.MoreLabel.TextColor = color;
                    break;
                case 3:
                    navigationBar.PlantIcon.TextColor = color;
                    navigationBar.PlantLabel.TextColor = color;
                    break;
            }
        }
    }

    /// <summary>
    /// With the default of -1, no tab is highlighted until a page sets an index. TwoWay lets
    /// changes flow back to the bound source.
    /// </summary>
    public static readonly BindableProperty SelectedItemIndexProperty =
        BindableProperty.Create(nameof(SelectedItemIndex), typeof(int),
            typeof(View), -1, propertyChanged: OnSelectedItemIndexPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);
    readonly IAnalytics _analytics;
    readonly IErrorHandler _errorHandler;
    readonly INavigator _navigator;
    readonly ITranslator _translator;
    readonly IPageCache _pageCache;

    public int SelectedItemIndex { get => (int)GetValue(SelectedItemIndexProperty); set => SetValue(SelectedItemIndexProperty, value); }

    /// <summary>
    /// Resolves each dependency from MauiProgram.ServiceProvider. The null-forgiving operators only
    /// silence warnings, so an unregistered service is stored as null instead of being rejected
    /// here.
    /// </summary>
    public BottomNavigationBar() : this(MauiProgram.ServiceProvider.GetService<INavigator>()!, MauiProgram.ServiceProvider.GetService<IAnalytics>()!,
        MauiProgram.ServiceProvider.GetService<IErrorHandler>()!, MauiProgram.ServiceProvider.GetService<ITranslator>()!, MauiProgram.ServiceProvider.GetService<IPageCache>()!) {
    }

    public BottomNavigationBar(INavigator navigator, IAnalytics analytics, IErrorHandler errorHandler, ITranslator translator, IPageCache pageCache) {
        // Builds the XAML tree, which creates the named icons and labels that the index callback
        // recolors.
        InitializeComponent();
        _navigator = navigator;
        _analytics = analytics;
        _errorHandler = errorHandler;
        _translator = translator;
        _pageCache = pageCache;
    }

    /// <summary>
    /// All four tap handlers follow this pattern: swap MainPage, then track. If GetPage or the
    /// assignment throws, no analytics event is sent. The handler then receives a technical log
    /// message plus the translated Error_PageNavigation text.
    /// </summary>
    private void ListLabelTapped(object sender, TappedEventArgs e) {
        try {
            Application.Current!.MainPage = _pageCache.GetPage(CachedPageType.List);
            _analytics.TrackEvent("ListButtonClick");
        } catch (Exception ex) {
            _errorHandler.HandleException(ex, "Could not navigate to list page, exception occured", _translator.GetTranslation("Error_PageNavigation"));
        }
    }
    private void MapLabelTapped(object sender, TappedEventArgs e) {
        try {
            Application.Current!.MainPage = _pageCache.GetPage(CachedPageType.Map);
            _analytics.TrackEvent("MapButtonClick");
        } catch (Exception ex) {
            _errorHandler.HandleException(ex, "Could not navigate to map page, exception occured", _translator.GetTranslation("Error_PageNavigation"));
        }
    }
    private void MoreLabelTapped(object sender, TappedEventArgs e) {
        try {
            Application.Current!.MainPage = _pageCache.GetPage(CachedPageType.More);
            _analytics.TrackEvent("MoreButtonClick");
        } catch (Exception ex) {
            _errorHandler.HandleException(ex, "Could not navigate to more page, exception occured", _translator.GetTranslation("Error_PageNavigation"));
        }
    }
    private void PlantLabelTapped(object sender, TappedEventArgs e) {
        try {
            // The Plant tab corresponds to index 3 in the highlighting callback.
            Application.Current!.MainPage = _pageCache.GetPage(CachedPageType.Plant);
            _analytics.TrackEvent("PlantButtonClick");
        } catch (Exception ex) {
            _errorHandler.HandleException(ex, "Could not navigate to plants page, exception occured", _translator.GetTranslation("Error_PageNavigation"));
        }
    }
}
