/*
 * Pairs an optional location name with its selection state.
 */
namespace com.ZF.ParkingApp.Mobile.Entities
{
    public class LocationSelectorItem
    {
        public string? LocationName { get; set; }
        public bool IsSelected { get; set; }
    }
}
