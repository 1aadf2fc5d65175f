namespace com.ZF.ParkingApp.Mobile.Enumerations
{
    /// <summary>The page shown at start.</summary>
    public enum DefaultViewType { Map, List, Plant }

    /// <summary>The pages kept by the page cache.</summary>
    public enum CachedPageType { Map, List, More, Plant }

    /// <summary>What a map pin shows.</summary>
    public enum PinType { ParkingArea, PointOfInterest }
}
