/*
 * Declares the services the app works through: saved user settings, error reporting, popups,
 * analytics, the parking server, the page cache and object mapping. AppCenterAnalyticsService
 * implements IAnalytics by forwarding to App Center, and MemoryPageCacheService implements
 * IPageCache with pages it builds lazily.
 */
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Enumerations;

namespace com.ZF.ParkingApp.Mobile.Interfaces
{
    /// <summary>The user's saved settings.</summary>
    public interface IUserConfiguration
    {
        string? UserFirstName { get; set; }
        DefaultViewType DefaultView { get; set; }
        string? Culture { get; set; }
        bool HasCompletedOnboardingWizard { get; set; }
        MarkedParkingLocation? ParkingLocation { get; set; }
        IEnumerable<Guid> FavouriteParkingLots { get; set; }
        string BackendUrl { get; set; }
        /// <summary>
        /// Get-only, unlike the other settings, so its value can only come from the implementation.
        /// </summary>
        bool UserChangedCulture { get; }
        /// <summary>
        /// Together with LastUsedShowOnlyLiveDataFilter, these have the same types as a filter
        /// result's SelectedLocations and ShowOnlyLiveData.
        /// </summary>
        string[]? LastUsedLocationFilters { get; set; }
        bool LastUsedShowOnlyLiveDataFilter { get; set; }
    }

    /// <summary>Reports an exception and shows uiMessage when given.</summary>
    public interface IErrorHandler
    {
        ValueTask HandleException(Exception ex, string message, string? uiMessage = null);
    }

    /// <summary>Alerts, sheets, prompts and the filter popup.</summary>
    public interface IPopups
    {
        Task<ActionSheetItem?> DisplayActionSheet(string title, string cancelButton, string content, params ActionSheetItem[] actions);
        Task DisplayAlert(string title, string content, string confirmButton);
        Task<bool> DisplayConfirm(string title, string content, string yesButton, string noButton);
        /// <summary>
        /// Takes the same inputs as LocationFilterPopupViewModel.Initialize, minus the callback:
        /// every plant name, the names currently checked and the live-data toggle.
        /// </summary>
        Task<FilterPopupResult?> DisplayFilterPopup(string[] allLocations, string[] actualSelectedLocations, bool actualShowLiveDataOnly);
        Task<string?> DisplayPrompt(string title, string content, string placeholder, string existingValue = null);
    }

    /// <summary>Events and errors for analytics.</summary>
    public interface IAnalytics
    {
        void TrackError(Exception ex, Dictionary<string, string>? parameters);
        /// <summary>
        /// In AppCenterAnalyticsService, each overload without parameters passes null parameters on
        /// to the full overload.
        /// </summary>
        void TrackError(Exception ex);
        void TrackEvent(string eventName, Dictionary<string, string>? parameters);
        void TrackEvent(string eventName);
    }

    /// <summary>The parking server.</summary>
    public interface IParkingAppBackend
    {
        Task<IEnumerable<ParkingArea>> GetAllParkingAreas();
        Task<IEnumerable<Poi>> GetAllPointOfInterests();
        Task<ParkingAreaAttachment> GetAttachmentById(Guid attachmentId);
        Task<ParkingArea> GetParkingAreaById(Guid ParkingAreaid);
        Task<IEnumerable<ParkingAreaStatistic>> GetParkingAreaStatisticById(Guid ParkingAreaid, int dayOfWeek);
        Task<VersionInfo> GetVersionInfo(string version);
    }

    /// <summary>Keeps the main pages between switches.</summary>
    public interface IPageCache
    {
        void ClearPageCache();
        /// <summary>
        /// In MemoryPageCacheService, this drops any cached list page and builds a new one filtered
        /// to plantName.
        /// </summary>
        Page GetFilteredListPage(string plantName);
        Page GetPage(CachedPageType pageType);
    }

    /// <summary>Maps an object to another type.</summary>
    public interface IObjectMapper
    {
        T MapObject<T>(object sourceValue);
    }
}
