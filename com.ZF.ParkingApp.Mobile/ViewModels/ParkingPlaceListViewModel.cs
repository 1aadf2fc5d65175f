/*
 * View model for a list of parking areas. It loads the areas from the backend, filters them by
 * location and a live-data flag, sorts them and sums capacity totals. A dispatcher timer polls
 * every 30 seconds while the view is shown. The handlers for the static MauiProgram events are
 * added in OnViewAppearing and removed in OnViewDisapearing, and they stop the timer on sleep and
 * start it on resume. Initialize, OnViewAppearing, the reload command, timer ticks and the filter
 * popup all go through GetAllParkingLots, and the filter choices are read from and written back to
 * user configuration.
 */
using com.ZF.ParkingApp.Mobile.Comparers;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using banditoth.MAUI.MVVM.Interfaces;
using banditoth.MAUI.Multilanguage.Interfaces;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
    public partial class ParkingPlaceListViewModel : BaseFavouriteViewModel
    {

        internal readonly IAnalytics _analytics;
        internal readonly IParkingAppBackend _api;
        internal readonly IUserConfiguration _configuration;
        internal readonly IErrorHandler _errorHandler;
        internal readonly INavigator _navigator;
        internal readonly ILogger<ParkingPlaceListViewModel> _logger;
        internal readonly IPopups _popups;
        internal readonly IDispatcherTimer _pollTimer;
        internal readonly ITranslator _translator;
        /// <summary>
        /// Checked in the finally block of GetAllParkingLots, so a fetch that ends after the view
        /// has disappeared does not start polling again.
        /// </summary>
        private bool _isViewShown;

        [ObservableProperty]
        private bool _isLoadingFirstTime;

        [NotifyPropertyChangedFor(nameof(HasParkingAreas))]
        [ObservableProperty]
        private ObservableCollection<ParkingArea> _parkingAreas;

        [NotifyPropertyChangedFor(nameof(TotalUtilization))]
        [ObservableProperty]
        private int _totalAvailableParkingAreas;

        [NotifyPropertyChangedFor(nameof(TotalUtilization))]
        [ObservableProperty]
        private int _totalFreeParkingAreas;

        [NotifyPropertyChangedFor(nameof(PageTitle))]
        [ObservableProperty]
        private string[] _locationFilters;

        [ObservableProperty]
        private string[] _allLocations;

        [ObservableProperty]
        private bool _showLiveDataOnly;

        [ObservableProperty]
        private string _userFirstName;

        [ObservableProperty]
        private bool _noParkingSpaces;

        public ParkingPlaceListViewModel(IUserConfiguration configuration, IParkingAppBackend api, IErrorHandler errorHandler, IAnalytics analytics, ITranslator translator, INavigator navigator, ILogger<ParkingPlaceListViewModel> logger, IPopups popups) : base(analytics, configuration, popups, translator, errorHandler)
        {
            _configuration = configuration;
            _api = api;
            _errorHandler = errorHandler;
            _analytics = analytics;
            _translator = translator;
            _navigator = navigator;
            _logger = logger;
            _popups = popups;

            // Initialize polling: An IDispatcherTimer is required so this can run on the same thread as the app UI
            _pollTimer = Application.Current.Dispatcher.CreateTimer();
            _pollTimer.Interval = TimeSpan.FromSeconds(30);
            _pollTimer.IsRepeating = true;
            // The tick passes false, so an unchanged set of areas is updated in place instead of
            // being rebuilt; the returned task is not awaited.
            _pollTimer.Tick += (sender, eventArgs) => GetAllParkingLots(false);
        }


        ~ParkingPlaceListViewModel()
        {
            // Removes the same handlers that OnViewAppearing adds to the static MauiProgram
            // events.
            MauiProgram.OnAppResumed -= MauiProgram_OnAppResumed;
            MauiProgram.OnAppSleeped -= MauiProgram_OnAppSleeped;
        }

        public ICommand OpenDetailsCommand => new RelayCommand<ParkingArea>(async param => await OpenDetails(param));
        public ICommand ReloadResultsCommand => new AsyncRelayCommand(() => GetAllParkingLots(true));
        public ICommand FilterCommand => new AsyncRelayCommand(OpenFilterPopup);

        /// <summary>
        /// Percentage of free spots, for example 25 free of 200 total gives 12.5; zero total
        /// capacity yields 0 instead of dividing by zero.
        /// </summary>
        public double TotalUtilization => TotalAvailableParkingAreas > 0 ? ((double)TotalFreeParkingAreas / TotalAvailableParkingAreas) * 100 : 0;
        public bool HasParkingAreas => ParkingAreas?.Any() ?? false;
        public string PageTitle
        {
            get
            {
                // Reads the backing field directly; LocationFilters notifies PageTitle. Example:
                // no filters gives the generic title, ["A"] gives "A " plus the translated suffix,
                // and three filters give "3 " plus the translated text.
                if (_locationFilters == null || !_locationFilters.Any())
                    return _translator.GetTranslation("ParkingPlaceListView_ParkingAreas");
                else if (_locationFilters.Length == 1)
                    return _locationFilters.First() + " " + _translator.GetTranslation("ParkingListViewModel_PageTitle_Parking");
                else
                    return $"{_locationFilters.Length} {_translator.GetTranslation("ParkingPlaceListViewModel_Title_Selected")}";
            }
        }

        internal event Action OnParkingLotListUpdated;

        public void Initialize(string plantFilter = null)
        {
            UserFirstName = _configuration.UserFirstName;
            IsLoadingFirstTime = true;
            // Only the exact type restores the saved filters; derived view models keep their own.
            if (GetType() == typeof(ParkingPlaceListViewModel))
            {
                LocationFilters = _configuration.LastUsedLocationFilters;
                ShowLiveDataOnly = _configuration.LastUsedShowOnlyLiveDataFilter;
            }

            // A plant filter passed in replaces any restored location filters.
            if (plantFilter is not null)
                LocationFilters = new[] { plantFilter };

            GetAllParkingLots(true);
        }

        private void MauiProgram_OnAppSleeped()
        {
            if (_pollTimer.IsRunning)
                _pollTimer.Stop();
        }

        private void MauiProgram_OnAppResumed()
        {
            if (!_pollTimer.IsRunning)
                _pollTimer.Start();
        }

        public override void OnViewAppearing()
        {
            _isViewShown = true;
            MauiProgram.OnAppResumed += MauiProgram_OnAppResumed;
            MauiProgram.OnAppSleeped += MauiProgram_OnAppSleeped;
            GetAllParkingLots(true);
        }

        public override void OnViewDisapearing()
        {
            _isViewShown = false;
            MauiProgram.OnAppResumed -= MauiProgram_OnAppResumed;
            MauiProgram.OnAppSleeped -= MauiProgram_OnAppSleeped;
            if (_pollTimer.IsRunning)
                _pollTimer.Stop();
        }

        internal async Task GetAllParkingLots(bool forceRefresh)
        {
            // Cleared only when the backend returns no areas, which leaves the timer stopped after
            // this call.
            bool restartPolling = true;
            NoParkingSpaces = false;
            // Drives the loading indicator for forced loads; the finally block sets it back to
            // false.
            IsLoadingFirstTime = forceRefresh;
            _logger.LogInformation("Getting parking spaces");
            try
            {
                // The timer is stopped during the await so that ticks cannot start overlapping
                // fetches.
                if (_pollTimer.IsRunning)
                    _pollTimer.Stop();

                LockUserInterface();
                if (forceRefresh)
                {
                    // Clearing the list forces the rebuild branch below instead of an in-place
                    // update.
                    ParkingAreas = null;
                    AllLocations = null;
                }

                var spaces = await _api.GetAllParkingAreas();

                if (spaces == null || !spaces.Any())
                {
                    ParkingAreas = null;
                    AllLocations = null;
                    restartPolling = false;
                    return;
                }

                // If any area lists Plants, the locations are the distinct names of all those
                // plants; otherwise each area's Plant value is used. Example: Plants [A,B] and [B]
                // give [A,B].
                AllLocations = !spaces.All(z => z.Plants?.Any() != true) ? spaces.SelectMany(pa => pa.Plants?.Select(z => z.Name) ?? Enumerable.Empty<string>()).Distinct().ToArray() : spaces.Select(z => z.Plant).Distinct().ToArray();

                var resultSpaces = spaces;
                if (LocationFilters?.Any() == true)
                {
                    resultSpaces = resultSpaces.Where(z =>
                    {
                        // An area is kept if any filter equals one of its plant names or its Plant
                        // value.
                        return LocationFilters.Any(k => z.Plants?.Any(f => f.Name == k) == true || z.Plant == k);
                    });
                }

                if (ShowLiveDataOnly)
                {
                    resultSpaces = resultSpaces.Where(z => z.IsOfflineParkingArea == false);
                }

                // If the filters remove every area, the location filters are cleared in memory and
                // in configuration, and the unfiltered list is shown; ShowLiveDataOnly stays as it
                // was.
                if (!resultSpaces.Any() && spaces.Any())
                {
                    _configuration.LastUsedLocationFilters = null;
                    LocationFilters = null;
                }
                else
                {
                    spaces = resultSpaces;
                }



                // Areas where the user is parked come first, then favourites, then the rest by
                // display name using the custom comparer.
                spaces = spaces.OrderByDescending(z => z.IsParkedHere)
                            .ThenByDescending(z => z.IsFavourite)
                            .ThenBy(z => z.DisplayName, ParkingAreaNameComparer.GetSortByNameComparer());


                // The list is rebuilt when the count differs or an id is missing. Otherwise the
                // existing instances are kept, only TotalCapacity and EmptySpots are copied, and
                // the order stays the same. Duplicate ids make SingleOrDefault throw, and the
                // catch below handles that.
                if (ParkingAreas == null || ParkingAreas.Count != spaces.Count() || spaces.Any(z => ParkingAreas?.SingleOrDefault(k => k.Id == z.Id) == null))
                {
                    ParkingAreas = new(spaces);
                }
                else
                {
                    foreach (var area in spaces)
                    {
                        var parkingArea = ParkingAreas.Single(z => z.Id == area.Id);
                        parkingArea.TotalCapacity = area.TotalCapacity;
                        parkingArea.EmptySpots = area.EmptySpots;
                        parkingArea.Refresh();
                    }
                }

                // Areas with negative EmptySpots are left out of both totals, so they do not count
                // in TotalUtilization.
                TotalAvailableParkingAreas = spaces.Where(z => z.EmptySpots >= 0).Sum(z => z.TotalCapacity);
                TotalFreeParkingAreas = spaces.Where(z => z.EmptySpots >= 0).Sum(z => z.EmptySpots);
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not get all parking lots, exception occured", null);
            }
            finally
            {
                // Runs after success, after an empty result and after an error, so the empty state
                // and the listeners always see the final list.
                NoParkingSpaces = ParkingAreas?.Any() != true;
                OnParkingLotListUpdated?.Invoke();

                OnPropertyChanged(nameof(UserFirstName));

                // This amounts to setting the flag to false.
                if (IsLoadingFirstTime)
                    IsLoadingFirstTime = !IsLoadingFirstTime;

                UnlockUserInterface();
                // Polling resumes only if data arrived and the view is still shown.
                if (restartPolling && _isViewShown)
                    _pollTimer.Start();
            }
        }

        private async Task OpenDetails(ParkingArea spaceToOpen)
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("OpenDetails");

                // The navigator creates the detail view model and calls its Initialize with the
                // chosen area before the page is pushed.
                await Navigation.PushAsync(_navigator.GetInstance<ParkingPlaceDetailViewModel>((vm, page) => vm.Initialize(spaceToOpen), true));
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex,
                                                    "Could not open up navigation for the best place to park, exception occured",
                                                  _translator.GetTranslation("Error_General_CantOpenDetails"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task OpenFilterPopup()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("OpenFilter");
                // Polling stays stopped while the popup is open and starts again only when
                // GetAllParkingLots runs.
                _pollTimer.Stop();

                // The popup offers every known location. The current filters are preselected, or
                // all locations if no filter is set.
                FilterPopupResult result = await _popups.DisplayFilterPopup(AllLocations,
                                                                            LocationFilters?.Any() == true ? LocationFilters : AllLocations,
                                                                            ShowLiveDataOnly);
                if (result != null && !result.IsDiscarded)
                {
                    // Selecting as many locations as exist stores null, meaning no filter; for
                    // example, 3 of 3 selected gives null and 2 of 3 keeps the pair. Only the
                    // counts are compared.
                    LocationFilters = result.SelectedLocations.Length != AllLocations.Length ? result.SelectedLocations : null;
                    ShowLiveDataOnly = result.ShowOnlyLiveData;

                    // Saved so that Initialize restores them the next time the list is opened.
                    _configuration.LastUsedLocationFilters = LocationFilters;
                    _configuration.LastUsedShowOnlyLiveDataFilter = ShowLiveDataOnly;

                    await GetAllParkingLots(true);
                }
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not open up navigation for the best place to park, exception occured", _translator.GetTranslation("Error_ParkingListViewModel_PlantFilter"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }
    }
}
