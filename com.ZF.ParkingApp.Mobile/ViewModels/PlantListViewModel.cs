/*
 * Builds a list of plants from the parking data the base class loads. On each parking-lot update,
 * the known locations are grouped into PlantListItem entries, each holding the parking areas of
 * one plant, and the entries are kept sorted by name. Choosing an entry replaces the application's
 * main page with a cached list page filtered to that plant.
 */
using banditoth.MAUI.MVVM.Interfaces;
using banditoth.MAUI.Multilanguage.Interfaces;
using com.ZF.ParkingApp.Mobile.Comparers;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.Windows.Input;


namespace com.ZF.ParkingApp.Mobile.ViewModels
{
	/// <summary>
	/// View-Model which shows all available plants and their parking spaces.
	/// </summary>
	public partial class PlantListViewModel : ParkingPlaceListViewModel
	{
		private readonly IPageCache pageCache;

		[ObservableProperty]
		private ObservableCollection<PlantListItem> _plants;

		public PlantListViewModel(IUserConfiguration configuration, IParkingAppBackend api, IErrorHandler errorHandler, IAnalytics analytics, ITranslator translator, INavigator navigator,
			ILogger<ParkingPlaceListViewModel> logger,
			IPopups popups, IPageCache pageCache)
			: base(configuration, api, errorHandler, analytics, translator, navigator, logger, popups)
		{
			OnParkingLotListUpdated += OnParkingLotsUpdated;

			this.pageCache = pageCache;
		}

		public ICommand OpenPlantCommand
		{
			get
			{
				return new RelayCommand<PlantListItem>((PlantListItem plantElement) =>
				{
					OpenPlant(plantElement);
				});
			}
		}

		private void OnParkingLotsUpdated()
		{
			try
			{
				// Both inputs are needed; if either is null or empty, the existing Plants are left
				// untouched.
				if (this.AllLocations == null || !this.AllLocations.Any() ||
					this.ParkingAreas == null || !this.ParkingAreas.Any())
				{
					return;
				}

				_logger.LogInformation("Assembling Plants information from parking areas");

				if (Plants == null) // Initialize the plants list only if it is null
				{
					Plants = new ObservableCollection<PlantListItem>();
				}

				foreach (string location in AllLocations)
				{
					var spacesOfLocation = this.ParkingAreas
						.Where(z => z.Plants != null? z.Plants.Any(k => k.Name == location) : z.Plant == location);

					if (spacesOfLocation == null || !spacesOfLocation.Any())
					{
						continue;
					}

					// Existing items are reused by name. SingleOrDefault throws if two items share
					// a name, which lands in the catch below. Items for locations skipped above
					// keep the areas they already had.
					var plantListItem = Plants?.SingleOrDefault(z => z.PlantName == location);

					if (plantListItem == null)
					{
						plantListItem = new PlantListItem() { PlantName = location };

						Plants.Add(plantListItem);
					}

					plantListItem.ParkingAreas = spacesOfLocation;
				}

				// Make sure that they are ordered by their name
				var orderedPlants = Plants.OrderBy((z) => z.PlantName, PlantNameComparer.GetSortByNameComparer());

				// A new collection is assigned instead of sorting in place, so the generated
				// property raises its change notification for the view.
				Plants = new ObservableCollection<PlantListItem>(orderedPlants);
			}
			catch (Exception ex)
			{
				_ = _errorHandler.HandleException(ex, $"Could not assemble Plants from parking areas, exception occured");
			}
		}

		private void OpenPlant(PlantListItem plantElement)
		{
			try
			{
				// A null item or a blank name is ignored, with no navigation and no tracking.
				if (string.IsNullOrWhiteSpace(plantElement?.PlantName))
				{
					return;
				}

				Application.Current.MainPage = pageCache.GetFilteredListPage(plantElement.PlantName);

				// Tracked only after the main page was replaced without throwing.
				_analytics.TrackEvent("OpenPlantDetailsFromPlantView");
			}
			catch (Exception ex)
			{
				_ = _errorHandler.HandleException(ex, $"Could not navigate to list page from plant list page, exception occured",
					_translator.GetTranslation("Error_PageNavigation"));
			}
		}
	}
}
