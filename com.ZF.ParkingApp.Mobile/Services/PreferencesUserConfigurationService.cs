/*
 * Keeps user settings in MAUI Preferences, one key per property named after that property, so
 * renaming a property loses its stored value. Simple values use Preferences.Get and Set directly,
 * while enums, collections and objects go through the GetObject and SetObject extensions on
 * Preferences.Default. Every getter reads storage on each access and every setter writes at once.
 */
using banditoth.MAUI.PreferencesExtension;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;

namespace com.ZF.ParkingApp.Mobile.Services
{
    public class PreferencesUserConfigurationService : IUserConfiguration
    {
        public string? UserFirstName
        {
            get => Preferences.Get(nameof(UserFirstName), null);
            set => Preferences.Set(nameof(UserFirstName), value);
        }

        public DefaultViewType DefaultView
        {
            get => Preferences.Default.GetObject(nameof(DefaultView), DefaultViewType.List);
            set => Preferences.Default.SetObject(nameof(DefaultView), value);
        }

        public string? Culture
        {
            // Falls back to "en" when nothing is stored, so it cannot tell whether the user chose
            // a culture; UserChangedCulture reads the same key without that fallback.
            get => Preferences.Get(nameof(Culture), "en");
            set => Preferences.Set(nameof(Culture), value);
        }

        public bool HasCompletedOnboardingWizard
        {
            get => Preferences.Get(nameof(HasCompletedOnboardingWizard), false);
            set => Preferences.Set(nameof(HasCompletedOnboardingWizard), value);
        }

        public MarkedParkingLocation? ParkingLocation
        {
            get => Preferences.Default.GetObject<MarkedParkingLocation>(nameof(ParkingLocation), null);
            set => Preferences.Default.SetObject(nameof(ParkingLocation), value);
        }

        public IEnumerable<Guid> FavouriteParkingLots
        {
            // Returns an empty list when unset; to store a change, assign the whole collection
            // back through the setter.
            get => Preferences.Default.GetObject<List<Guid>>(nameof(FavouriteParkingLots), new());
            set => Preferences.Default.SetObject(nameof(FavouriteParkingLots), value);
        }

        public string BackendUrl
        {
            // Read by the HTTP backend service when it is constructed to set its base address.
            get => Preferences.Get(nameof(BackendUrl), "https://parking-backend.example");
            set => Preferences.Set(nameof(BackendUrl), value);
        }

        public bool UserChangedCulture
        {
            get
            {
                // Uses null as the default, so this is true only once a culture value has been
                // stored, even if that value is "en".
                string? cultureName = Preferences.Get(nameof(Culture), null);

                return cultureName != null;
            }
        }

        public string[]? LastUsedLocationFilters
        {
            get => Preferences.Default.GetObject<string[]>(nameof(LastUsedLocationFilters), null);
            set => Preferences.Default.SetObject(nameof(LastUsedLocationFilters), value);
        }

        public bool LastUsedShowOnlyLiveDataFilter
        {
            get => Preferences.Get(nameof(LastUsedShowOnlyLiveDataFilter), false);
            set => Preferences.Set(nameof(LastUsedShowOnlyLiveDataFilter), value);
        }
    }
}
