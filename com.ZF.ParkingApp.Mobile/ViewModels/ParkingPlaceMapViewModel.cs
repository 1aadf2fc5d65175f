/*
 * Extends the parking-place list view-model for a map. Whenever the base class raises its
 * parking-lot-list update, points of interest are fetched in the background and exposed as an
 * observable collection. The map view sets and clears SelectedParkingArea through the select and
 * unselect commands. The navigation and mark-parked commands act on whatever area is selected when
 * they run.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using com.ZF.ParkingApp.Mobile.Views;
using System.Collections.ObjectModel;
using System.Windows.Input;
using banditoth.MAUI.MVVM.Interfaces;
using banditoth.MAUI.Multilanguage.Interfaces;
using com.ZF.ParkingApp.Mobile.Interfaces;
using Microsoft.Extensions.Logging;
using com.ZF.ParkingApp.Mobile.Entities;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
	public partial class ParkingPlaceMapViewModel : ParkingPlaceListViewModel
	{
		[ObservableProperty]
		private ParkingArea _selectedParkingArea;

		[ObservableProperty]
		private ObservableCollection<Poi> _pointOfInterests;

		/// <summary>
		/// Holds the constructor's config argument; the separate configuration argument of the same
		/// type goes to the base class instead.
		/// </summary>
		private readonly IUserConfiguration _config;

		public ParkingPlaceMapViewModel(IUserConfiguration configuration, IParkingAppBackend backend,
			IErrorHandler errorHandler, ITranslator translator, IAnalytics analytics,
			IUserConfiguration config, INavigator navigator, IPopups popups,
			ILogger<ParkingPlaceListViewModel> logger)
			: base(configuration, backend, errorHandler, analytics, translator, navigator, logger, popups)
		{
			_config = config;
			// Hooks the point-of-interest fetch to each parking-lot update raised by the base
			// class.
			OnParkingLotListUpdated += OnParkingLotsUpdated;
		}

		private void OnParkingLotsUpdated()
		{
			// The task is discarded, so the handler returns at once; failures are reported inside
			// GetAllPointOfInterests.
			_ = GetAllPointOfInterests();
		}

		public ICommand OpenNavigationForSelectedCommand
		{
			get
			{
				return new Command(() =>
				{
					_ = OpenNavigationForSelected();
				});
			}
		}

		public ICommand MarkParkingLocationOnSelectedCommand
		{
			get
			{
				return new Command(async () =>
				{
					await ParkingPlaceDetailViewModel.MarkParkedCar(this, _config, _analytics, _popups, _translator, _errorHandler, SelectedParkingArea);
					// Reloads with forceRefresh after marking, so the shown lots reflect the
					// change.
					await GetAllParkingLots(forceRefresh: true);
				});
			}
		}

		public Command UnselectParkingAreaCommand
		{
			get
			{
				return new Command(() =>
				{
					SelectedParkingArea = null;
				});
			}
		}

		public Command<ParkingArea> MakeParkingAreaSelectedCommand
		{
			get
			{
				return new Command<ParkingArea>((ParkingArea space) =>
				{
					SelectedParkingArea = space;
				});
			}
		}

		private async Task OpenNavigationForSelected()
		{
			try
			{
				_analytics.TrackEvent("OpenNavigationForSelectedFromMap");

				// Opens the platform map at the selected area's location. Any exception, including
				// one from an unset selection, reaches the catch and shows the translated general
				// error.
				await Microsoft.Maui.ApplicationModel.Map.OpenAsync(SelectedParkingArea.Location);
			}
			catch (Exception ex)
			{
				await _errorHandler.HandleException(ex, $"Could not open up navigation for the selected place to park, exception occured",
					_translator.GetTranslation("Error_General_CantOpenDetails"));
			}
		}

		private async Task GetAllPointOfInterests()
		{
			try
			{
				_logger.LogInformation("Getting point of interests");

				LockUserInterface();

				var pointOfInterests = await _api.GetAllPointOfInterests();

				// A null or empty result clears the collection instead of keeping the previous
				// points. The finally block still unlocks the UI on this early return.
				if(pointOfInterests == null || !pointOfInterests.Any())
				{
					this.PointOfInterests = null;

					return;
				}

				PointOfInterests = new ObservableCollection<Poi>(pointOfInterests);
			}
			catch (Exception ex)
			{
				await _errorHandler.HandleException(ex, $"Could not get all point of interests, exception occured");
			}
			finally
			{
				UnlockUserInterface();
			}
		}
	}
}
