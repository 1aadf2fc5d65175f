/*
 * Carries a discard flag, selected location names and a live-data-only switch.
 */
namespace com.ZF.ParkingApp.Mobile.Entities
{
    public class FilterPopupResult
    {
        public bool IsDiscarded { get; set; }
        public string[] SelectedLocations { get; set; }
        public bool ShowOnlyLiveData { get; set; }
    }
}
