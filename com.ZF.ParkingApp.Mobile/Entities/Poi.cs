namespace com.ZF.ParkingApp.Mobile.Entities
{
    /// <summary>A point of interest shown on the map.</summary>
    public class Poi
    {
        public string? Name { get; set; }
        public PoiType Type { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public Location Location => new Location(Latitude, Longitude);
    }
}
