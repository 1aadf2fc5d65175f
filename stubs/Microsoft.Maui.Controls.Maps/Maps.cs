// Stand-in for the Microsoft.Maui.Controls.Maps package (not served here): only what the app calls.
using System.Collections.ObjectModel;
using Microsoft.Maui.Maps;

namespace Microsoft.Maui.Controls.Maps
{
    public class Map : View
    {
        public static readonly BindableProperty IsTrafficEnabledProperty = BindableProperty.Create(nameof(IsTrafficEnabled), typeof(bool), typeof(Map), false);
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapSpan? VisibleRegion { get; private set; }

        public bool IsTrafficEnabled
        {
            get => (bool)GetValue(IsTrafficEnabledProperty);
            set => SetValue(IsTrafficEnabledProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public event EventHandler<MapClickedEventArgs> MapClicked;

        /// <summary>
        /// In this stub, VisibleRegion takes the span at once and a null span is stored without
        /// complaint. In .NET MAUI, MoveToRegion throws on null, and VisibleRegion is set later by
        /// the platform handler after the map has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }

        // Called by the platform when an empty map spot is tapped.
        public void SendMapClicked(Location location) => MapClicked?.Invoke(this, new MapClickedEventArgs(location));
    }

    public class Pin : Element
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Location Location { get; set; }

        public event EventHandler<PinClickedEventArgs> MarkerClicked;

        // Called by the platform when the marker is tapped; returns whether to hide the info window.
        public bool SendMarkerClick()
        {
            var args = new PinClickedEventArgs();
            MarkerClicked?.Invoke(this, args);
            return args.HideInfoWindow;
        }
    }

    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Location location) => Location = location;

        public Location Location { get; }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public bool HideInfoWindow { get; set; }
    }
}

namespace Microsoft.Maui.Maps
{
    public sealed class MapSpan
    {
        private MapSpan(Location center, double latitudeDegrees, double longitudeDegrees, Distance radius)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
            Radius = radius;
        }

        public Location Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }
        public Distance Radius { get; }

        // The span covers the circle: twice the radius north-south, widened east-west by the latitude.
        public static MapSpan FromCenterAndRadius(Location center, Distance distance)
        {
            double latitudeDegrees = 2 * distance.Kilometers / Distance.KilometersPerDegree;
            double longitudeDegrees = latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180);
            return new MapSpan(center, latitudeDegrees, longitudeDegrees, distance);
        }
    }

    public readonly struct Distance
    {
        private const double EarthRadiusKilometers = 6371;
        internal const double KilometersPerDegree = EarthRadiusKilometers * Math.PI / 180;

        private Distance(double meters) => Meters = meters;

        public double Meters { get; }
        public double Kilometers => Meters / 1000;

        public static Distance FromMeters(double meters) => new Distance(meters);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);

        // Great-circle distance (haversine).
        public static Distance BetweenPositions(Location position1, Location position2)
        {
            double lat1 = position1.Latitude * Math.PI / 180, lat2 = position2.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (position2.Longitude - position1.Longitude) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return FromKilometers(2 * EarthRadiusKilometers * Math.Asin(Math.Sqrt(a)));
        }
    }
}
