/*
 * View model for the detail page of one parking area. Initialize stores the area and starts three
 * backend loads: live spot counts, hourly statistics for the selected weekday, and a preview
 * image. While the view is shown, a repeating 30-second dispatcher timer refreshes the counts. The
 * appearing and disappearing hooks, together with the app's static sleep and resume events, start
 * and stop that timer. Commands open map navigation, the external shuttle app or its store page,
 * and the attachment browser. They also toggle the user's marked parked-car location, through a
 * static helper that other view models can share.
 */
using System.Windows.Input;
using banditoth.MAUI.Multilanguage.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Interfaces;
using System.Collections.ObjectModel;
using banditoth.MAUI.MVVM.Interfaces;
using banditoth.MAUI.MVVM;
using Microsoft.Maui.Dispatching;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
    public partial class ParkingPlaceDetailViewModel : BaseFavouriteViewModel
    {
        readonly IAnalytics _analytics;
        readonly IParkingAppBackend _api;
        readonly IErrorHandler _errorHandler;
        readonly INavigator _navigator;
        /// <summary>
        /// Created on the application dispatcher, so its Tick handler runs on the UI thread.
        /// RefreshParkingAreaData stops and restarts this timer itself.
        /// </summary>
        internal readonly IDispatcherTimer _pollTimer;
        readonly IPopups _popups;
        readonly ITranslator _translator;
        readonly IUserConfiguration _userConfiguration;
        /// <summary>
        /// Set only by the appearing and disappearing hooks. RefreshParkingAreaData reads it so
        /// that a request which finishes after the page has closed does not restart polling.
        /// </summary>
        private bool _isViewShown;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ParkingLots))]
        private ParkingArea _displayedParkingArea;

        [ObservableProperty]
        private ObservableCollection<ParkingAreaStatistic> _statistic;

        [ObservableProperty]
        private int _statisticDayOfWeek = (int)DateTime.Now.DayOfWeek;

        [ObservableProperty]
        private ImageSource _thumbnailImage;

        public ParkingPlaceDetailViewModel(IAnalytics analytics,
            IErrorHandler errorHandler,
            ITranslator translator,
            IUserConfiguration userConfiguration,
            IParkingAppBackend api,
            IPopups popups,
            INavigator navigator) : base(analytics, userConfiguration, popups, translator, errorHandler)
        {
            _analytics = analytics;
            _errorHandler = errorHandler;
            _translator = translator;
            _userConfiguration = userConfiguration;
            _api = api;
            _popups = popups;
            _navigator = navigator;

            // The timer is only configured here. Polling begins in OnViewAppearing, not at
            // construction.
            _pollTimer = Application.Current.Dispatcher.CreateTimer();
            _pollTimer.Interval = TimeSpan.FromSeconds(30);
            _pollTimer.IsRepeating = true;
            // The returned task is discarded. RefreshParkingAreaData catches its own exceptions,
            // so nothing escapes into the timer.
            _pollTimer.Tick += (sender, eventArgs) => { RefreshParkingAreaData(); };
        }

        ~ParkingPlaceDetailViewModel()
        {
            // Detaches the handlers from the static app lifecycle events that OnViewAppearing
            // attached.
            MauiProgram.OnAppResumed -= MauiProgram_OnAppResumed;
            MauiProgram.OnAppSleeped -= MauiProgram_OnAppSleeped;
        }

        /// <summary>
        /// Each read of these properties builds a new command instance around the private method.
        /// </summary>
        public ICommand NavigateCommand => new AsyncRelayCommand(Navigate);

        public ICommand OpenZFShuttleCommand => new AsyncRelayCommand(OpenZFShuttle);

        public ICommand GoBackCommand => new AsyncRelayCommand(async () => await Navigation?.PopAsync());

        public ICommand OpenAttachmentsCommand => new AsyncRelayCommand(OpenAttachmentsPage);

        /// <summary>
        /// Passes the current bound weekday into OnDayOfWeekChanged. That returns a task which this
        /// synchronous Command does not await.
        /// </summary>
        public Command OnStatisticDayOfWeekChangedCommand => new Command(() => OnDayOfWeekChanged(StatisticDayOfWeek));

        public ICommand ToggleParkCarCommand => new AsyncRelayCommand(
            async () => await MarkParkedCar(this, _userConfiguration, _analytics, _popups, _translator, _errorHandler, DisplayedParkingArea));

        /// <summary>
        /// Wraps the area in a one-element list, for controls that expect a collection. It is null
        /// until an area is set.
        /// </summary>
        public ObservableCollection<ParkingArea> ParkingLots => 
            DisplayedParkingArea != null ? new ObservableCollection<ParkingArea>() { DisplayedParkingArea } : null;
        
        public ObservableCollection<Poi> PointOfInterests => 
            DisplayedParkingArea != null ? new ObservableCollection<Poi>(DisplayedParkingArea.Pois) : null;

        public void Initialize(ParkingArea ParkingAreaToDisplay)
        {
            // Must come first, because all three loads read DisplayedParkingArea.Id or its
            // attachment id.
            DisplayedParkingArea = ParkingAreaToDisplay;
            // The three loads are started without awaiting. They interleave on the UI thread, and
            // Initialize returns before any data arrives.
            RefreshParkingAreaData();
            GetParkingStatistic();
            GetThumbnailImage();
        }

        private void MauiProgram_OnAppSleeped()
        {
            if(_pollTimer.IsRunning)
                _pollTimer.Stop();
        }

        private void MauiProgram_OnAppResumed()
        {
            if(!_pollTimer.IsRunning)
                _pollTimer.Start();
        }

        public override void OnViewAppearing()
        {
            _isViewShown = true;
            // Paired with the unsubscribes in OnViewDisapearing. While the page is hidden, app
            // resume does not restart polling.
            MauiProgram.OnAppResumed += MauiProgram_OnAppResumed;
            MauiProgram.OnAppSleeped += MauiProgram_OnAppSleeped;
            if(!_pollTimer.IsRunning)
                _pollTimer.Start();
        }

        public override void OnViewDisapearing()
        {
            _isViewShown = false;
            MauiProgram.OnAppResumed -= MauiProgram_OnAppResumed;
            MauiProgram.OnAppSleeped -= MauiProgram_OnAppSleeped;
            if (_pollTimer.IsRunning)
                _pollTimer.Stop();
        }

        private async Task GetThumbnailImage()
        {
            try
            {
                // When an area has no preview attachment, ThumbnailImage keeps its previous value.
                if(DisplayedParkingArea.PreviewImageAttachmentId == null)
                    return;

                var attachment = await _api.GetAttachmentById(DisplayedParkingArea.PreviewImageAttachmentId.Value);

                if(attachment == null || string.IsNullOrWhiteSpace(attachment.FileData))
                    return;

                // A FileData value that is not valid base64 throws a FormatException, which the
                // catch below reports.
                byte[] imageData = Convert.FromBase64String(attachment.FileData);
                // The factory opens a fresh MemoryStream over the same bytes on every call, so the
                // image can be loaded more than once.
                ThumbnailImage = ImageSource.FromStream(() => new MemoryStream(imageData));
            }
            catch(Exception ex)
            {
                await _errorHandler.HandleException(ex, $"Could not get attachment for ParkingArea with id: {DisplayedParkingArea?.Id}, exception occured");
            }
        }

        private async Task GetParkingStatistic()
        {
            try
            {
                LockUserInterface();
                // StatisticDayOfWeek follows the numbering of DayOfWeek, with Sunday as 0,
                // matching the field's initializer.
                var gatheredStatistics = await _api.GetParkingAreaStatisticById(DisplayedParkingArea.Id, StatisticDayOfWeek);
                var statisticsToDisplay = (gatheredStatistics == null || !gatheredStatistics.Any()) ? new List<ParkingAreaStatistic>() : new List<ParkingAreaStatistic>(gatheredStatistics);

                //Fill missing statistics with default values
                for(var hour = 0; hour < 24; hour++)
                {
                    // Adds an entry only for hours that are absent, so duplicate or out-of-range
                    // hours from the backend are kept. For example, if the backend returns hours 8
                    // and 9, 22 default entries are added, giving 24 entries.
                    if(!statisticsToDisplay.Any(z => z.Hour == hour))
                    {
                        statisticsToDisplay.Add(new ParkingAreaStatistic
                        {
                            Hour = hour,
                            MaxFreeSpaceCount = 0, 
                            MaxUtilizationRatio = Double.MinValue
                        });
                    }
                }

                // Sorting puts filled-in hours back in order. The example above ends as hours 0 to
                // 23.
                Statistic = new ObservableCollection<ParkingAreaStatistic>(statisticsToDisplay.OrderBy(z => z.Hour));
            }
            catch(Exception ex)
            {
                await _errorHandler.HandleException(ex, $"Could not get parking space statistic for id: {DisplayedParkingArea?.Id}, exception occured");                
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task RefreshParkingAreaData()
        {
            var restartPolling = true;

            try
            {
                // Stopping first keeps ticks from piling up while a slow request is in flight.
                // After a restart, the next tick comes 30 seconds after this call completes, not
                // 30 seconds after the previous tick.
                if(_pollTimer.IsRunning)
                    _pollTimer.Stop();

                LockUserInterface();

                // DisplayedParkingArea is dereferenced here. If it is null, the resulting
                // exception goes to the catch, and polling is still restarted.
                var parkingArea = await _api.GetParkingAreaById(DisplayedParkingArea.Id);

                //User got to the page, which was not needed to be displayed anymore
                if(parkingArea == null)
                {
                    // When the backend no longer returns the area, the page is popped and the
                    // timer stays stopped. The finally block still unlocks the UI.
                    restartPolling = false;
                    await Navigation.PopAsync();
                    return;
                }
                else if(DisplayedParkingArea == null)
                {
                    DisplayedParkingArea = parkingArea;
                }
                else
                {
                    // Only the two counts are copied onto the existing object. Its identity is
                    // kept, so ParkingLots is not rebuilt, and other fields keep the values from
                    // the first load.
                    DisplayedParkingArea.EmptySpots = parkingArea.EmptySpots;
                    DisplayedParkingArea.TotalCapacity = parkingArea.TotalCapacity;
                }                
            }
            catch(Exception ex)
            {
                await _errorHandler.HandleException(ex, $"Could not get parking space with id: {DisplayedParkingArea?.Id}, exception occured");
            }
            finally
            {
                UnlockUserInterface();

                // Polling resumes only when the area still exists and the page is visible. A
                // request that failed with an exception therefore keeps polling.
                if(restartPolling && _isViewShown)
                    _pollTimer.Start();
            }
        }

        private async Task Navigate()
        {
            try
            {
                LockUserInterface();
                _analytics.TrackEvent("OpenNavigationFromDetail");
                // Opens the platform map app at the area's location.
                await Map.OpenAsync(DisplayedParkingArea.Location);
            }
            catch(Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not open up navigation from details page, exception occured",
                    _translator.GetTranslation("Error_ParkingPlaceMapViewModel_OpenNavigation"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task OpenZFShuttle()
        {
            try
            {
                LockUserInterface();

                // If the app's custom scheme can be opened, the installed app is launched.
                // Otherwise the code falls through to the platform's store page.
                if(await Launcher.CanOpenAsync("com.example.shuttle://"))
                {
                    await Launcher.OpenAsync("com.example.shuttle://");
                    return;
                }

                if(DeviceInfo.Current.Platform == DevicePlatform.Android)
                {                   
                    await Launcher.OpenAsync("https://play.google.com/store/apps/details?id=com.example.shuttle");
                }
                else if(DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    await Launcher.OpenAsync("https://apps.apple.com/us/app/shuttle/id0000000000");
                }
                else
                {
                    // Any platform other than Android or iOS throws, so the catch shows the
                    // translated error.
                    throw new Exception("Unknown operating system type: " + DeviceInfo.Current.Platform.ToString());
                }
            }
            catch(Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not open ZF Shuttle from details page, exception occured",
                    _translator.GetTranslation("ParkingPlaceDetailViewModel_OpenZFShuttle_Error"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task OpenAttachmentsPage()
        {
            try
            {
                LockUserInterface();

                // The attachment browser opens only for areas that have a preview image id.
                // Otherwise the command returns silently.
                if(DisplayedParkingArea.PreviewImageAttachmentId == null)
                    return;

                _analytics.TrackEvent("OpenAttachmentsFromDetails");

                var attachmentBrowserViewModel = _navigator.GetInstance<AttachmentBrowserViewModel>((vm, page) =>
                {
                    // Runs when the navigator builds the view model. It receives a copy of the
                    // attachment id list, or null when the area has none.
                    vm.Initialize(DisplayedParkingArea.AttachmentIds?.ToList(), DisplayedParkingArea.DisplayName);
                }, true);

                await Navigation.PushAsync(attachmentBrowserViewModel);
            }
            catch(Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not open attachments from details page, exception occured",
                    _translator.GetTranslation("Error_ParkingPlaceDetailsViewModel_OpenAttachments"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

        private async Task OnDayOfWeekChanged(int dayofWeek)
        {
            try
            {
                _analytics.TrackEvent("ChangeStatisticDayOfWeek");
                // Clearing Statistic empties the chart before the new weekday's data arrives.
                Statistic = null;
                StatisticDayOfWeek = dayofWeek;
                await GetParkingStatistic();
            }
            catch(Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not change day of week on statistics, exception occured");
            }
        }

        /// <summary>
        /// Static so that other view models can share it. The caller passes its own view model,
        /// which is used only for UI locking. The method toggles: when the stored location belongs
        /// to this area it is removed, and otherwise a new GPS fix replaces any marking, including
        /// one for a different area.
        /// </summary>
        internal static async Task MarkParkedCar(BaseViewModel viewModel, IUserConfiguration userConfiguration, IAnalytics analytics,
            IPopups popups, ITranslator translator, IErrorHandler errorHandler, ParkingArea parkingArea)
        {
            try
            {
                // Locking happens before the null check. The finally block unlocks even on that
                // early return.
                viewModel.LockUserInterface();

                if(parkingArea == null)
                    return;

                if(userConfiguration.ParkingLocation != null && userConfiguration.ParkingLocation.ParkingAreaId == parkingArea.Id)
                {
                    analytics.TrackEvent("UnmarkParkedCar");
                    //Unmarking the marked car
                    userConfiguration.ParkingLocation = null;
                    // When unmarking, the alert is awaited before the area is refreshed. When
                    // marking, the area is refreshed first and the alert follows.
                    await popups.DisplayAlert(translator.GetTranslation("ParkingPlaceDetailsViewModel_UnmarkParkCar_Title"),
                                              translator.GetTranslation("ParkingPlaceDetailsViewModel_UnmarkParkCar_Content"),
                                              translator.GetTranslation("ParkingPlaceDetailsViewModel_UnmarkParkCar_Confirm"));
                    parkingArea.Refresh();
                }
                else
                {
                    analytics.TrackEvent("MarkParkedCar");
                    // If the device returns no location, the method exits without changing the
                    // stored marking.
                    var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best));

                    if(location == null)
                        return;

                    userConfiguration.ParkingLocation = new MarkedParkingLocation()
                    {
                        ParkingAreaId = parkingArea.Id,
                        Latitude = location.Latitude,
                        Longitude = location.Longitude
                    };

                    parkingArea.Refresh();
                    await popups.DisplayAlert(translator.GetTranslation("ParkingPlaceDetailsViewModel_MarkParkCar_Title"),
                                          translator.GetTranslation("ParkingPlaceDetailsViewModel_MarkParkCar_Content"),
                                          translator.GetTranslation("ParkingPlaceDetailsViewModel_MarkParkCar_Confirm"));
                }
            }
            catch(Exception ex)
            {
                await errorHandler.HandleException(ex, "Could not mark parked car location, exception occured",
                    translator.GetTranslation("Error_ParkingPlaceMapViewModel_MarkParkedCar"));
            }
            finally
            {
                viewModel.UnlockUserInterface();
            }
        }
    }
}
