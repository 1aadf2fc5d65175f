/*
 * Supplies a shared command that toggles a parking area's favourite status for view models that
 * derive from it. ToggleFavourite locks the UI, records an analytics event and rewrites the stored
 * favourite id list in user configuration. It then asks the area to refresh and unlocks the UI in
 * every case, passing any exception to the error handler.
 */
using System.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Interfaces;
using banditoth.MAUI.Multilanguage.Interfaces;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
    public class BaseFavouriteViewModel : BaseViewModel
    {
        private readonly IAnalytics _analytics;
        private readonly IUserConfiguration _userConfiguration;
        private readonly IPopups _popups;
        private readonly ITranslator _translator;
        private readonly IErrorHandler _errorHandler;

        public BaseFavouriteViewModel(IAnalytics analytics, IUserConfiguration userConfiguration, IPopups popups, ITranslator translator, IErrorHandler errorHandler)
        {
            _analytics = analytics;
            _userConfiguration = userConfiguration;
            _popups = popups;
            _translator = translator;
            _errorHandler = errorHandler;
        }

        public ICommand ToggleFavouriteCommand => new AsyncRelayCommand<ParkingArea>(ToggleFavourite);

        private async Task ToggleFavourite(ParkingArea selectedParkingArea)
        {
            try
            {
                LockUserInterface();

                // The branch follows the area's own IsFavourite flag, not whether its id is
                // already in the stored list.
                if (selectedParkingArea.IsFavourite)
                {
                    _analytics.TrackEvent("UnmarkParkingAreaFavourite");

                    // A copy is edited and the whole list is assigned back, so the configuration
                    // setter runs with the new contents; Remove drops only the first matching id.
                    var favouriteParkingLots = _userConfiguration.FavouriteParkingLots.ToList();
                    favouriteParkingLots.Remove(selectedParkingArea.Id);
                    _userConfiguration.FavouriteParkingLots = favouriteParkingLots;
                }
                else
                {
                    _analytics.TrackEvent("MarkParkingAreaFavourite");

                    var favouriteParkingLots = _userConfiguration.FavouriteParkingLots.ToList();
                    favouriteParkingLots.Add(selectedParkingArea.Id);
                    _userConfiguration.FavouriteParkingLots = favouriteParkingLots;
                }

                selectedParkingArea.Refresh();
            }
            catch (Exception ex)
            {
                // A null area fails at the IsFavourite read and ends up here, and the finally
                // block still unlocks the UI.
                await _errorHandler.HandleException(ex, "Could not open up navigation from details page, exception occured", _translator.GetTranslation("Error_ParkingPlaceMapViewModel_OpenNavigation"));
            }
            finally
            {
                UnlockUserInterface();
            }
        }

    }
}
