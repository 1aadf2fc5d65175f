/*
 * Backs the location filter popup. Initialize builds one checkable item per plant and stores the
 * callback; Apply or Discard then hands a FilterPopupResult to that callback. Initialize must run
 * first, because both commands call _callback without a null check.
 */
using com.ZF.ParkingApp.Mobile.Entities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Input;

namespace com.ZF.ParkingApp.Mobile.PopupViewModel
{
    /// <summary>The filter popup: every plant (checked = in the filter) and the live-data toggle; the last checked plant stays checked.</summary>
    public partial class LocationFilterPopupViewModel : ObservableObject
    {
        private Action<FilterPopupResult> _callback;

        [ObservableProperty]
        private List<LocationSelectorItem> _allLocations;

        [ObservableProperty]
        private LocationSelectorItem? _lastSelectedLocationSelectorItem;

        [ObservableProperty]
        private bool _showLiveDataOnly;

        /// <summary>
        /// Each read of these command properties creates a new RelayCommand.
        /// </summary>
        public ICommand OnLocationSelectedCommand => new RelayCommand(OnLocationSelected);

        public ICommand ApplyCommand => new RelayCommand(() => _callback(new FilterPopupResult
        {
            SelectedLocations = AllLocations.Where(z => z.IsSelected).Select(z => z.LocationName).ToArray(),
            ShowOnlyLiveData = ShowLiveDataOnly
        }));

        public ICommand DiscardCommand => new RelayCommand(() => _callback(new FilterPopupResult { IsDiscarded = true }));

        public void Initialize(string[] allLocations, string[] selectedLocations, bool showLiveDataOnly, Action<FilterPopupResult> callback)
        {
            _callback = callback;
            // A plant counts as checked only on an exact match in selectedLocations; selected
            // names that are not in allLocations are dropped.
            AllLocations = allLocations.Select(z => new LocationSelectorItem { LocationName = z, IsSelected = selectedLocations.Contains(z) }).ToList();
            ShowLiveDataOnly = showLiveDataOnly;
            OnLocationSelected();
        }

        private void OnLocationSelected()
        {
            var selected = AllLocations.Where(z => z.IsSelected).ToList();
            // Holds the only checked item when exactly one is checked, and null for none or
            // several. Checking A and B gives null; unchecking B then gives A.
            LastSelectedLocationSelectorItem = selected.Count == 1 ? selected[0] : null;
        }
    }
}
