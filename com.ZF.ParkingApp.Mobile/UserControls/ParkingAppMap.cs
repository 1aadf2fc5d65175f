/*
 * A .NET MAUI map control that turns bound collections of parking areas and points of interest
 * into custom pins and passes map and pin taps on to bindable commands. Setting ParkingArea
 * replaces the parking-area pins, gives each a color-coded image and a tap handler, then recenters
 * the map to fit them. POI pins are rebuilt on every visible-region change and are drawn only when
 * the region radius is 600 m or less. Both kinds share the Pins collection and are told apart by
 * CustomPin.PinType, so each refresh removes only its own kind.
 */
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Extensions;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Maps;
using System.Runtime.CompilerServices;
using Map = Microsoft.Maui.Controls.Maps.Map;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public class ParkingAppMap : Map
{
    public static readonly BindableProperty MapTappedCommandProperty = BindableProperty.Create(nameof(MapTappedCommand), typeof(Command), typeof(View), null, BindingMode.OneWay);
    public static readonly BindableProperty PinTappedCommandProperty = BindableProperty.Create(nameof(PinTappedCommand), typeof(Command<ParkingArea>), typeof(View), null, BindingMode.OneWay);
    /// <summary>
    /// Changes to ParkingArea and Pois run the static handlers below, which receive the map itself
    /// as the bindable object.
    /// </summary>
    public static readonly BindableProperty ParkingAreaProperty = BindableProperty.Create(nameof(ParkingArea), typeof(IEnumerable<ParkingArea>), typeof(View), null, BindingMode.OneWay, propertyChanged: OnParkingAreaChanged);
    public static readonly BindableProperty PoisProperty = BindableProperty.Create(nameof(Pois), typeof(IEnumerable<Poi>), typeof(View), null, BindingMode.OneWay, propertyChanged: OnPointOfInterestsChanged);

    public Command MapTappedCommand
    {
        get { return (Command)GetValue(MapTappedCommandProperty); }
        set { SetValue(MapTappedCommandProperty, value); }
    }
    public Command<ParkingArea> PinTappedCommand
    {
        get { return (Command<ParkingArea>)GetValue(PinTappedCommandProperty); }
        set { SetValue(PinTappedCommandProperty, value); }
    }
    public IEnumerable<ParkingArea>? ParkingArea
    {
        get { return (IEnumerable<ParkingArea>)GetValue(ParkingAreaProperty); }
        set { SetValue(ParkingAreaProperty, value); }
    }
    public IEnumerable<Poi>? Pois
    {
        get { return (IEnumerable<Poi>)GetValue(PoisProperty); }
        set { SetValue(PoisProperty, value); }
    }

    public ParkingAppMap()
    {
        // Every map tap goes to MapTappedCommand; the tapped location is not passed on.
        MapClicked += ParkingAppMap_MapClicked;
    }

    /// <summary>
    /// If it is the "IsVisible" property, we update the parking areas
    /// If it is the "VisibleRegion" property, we update the POIs
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        if (propertyName == nameof(IsVisible))
        {
            if (IsVisible)
            {
                // The wait runs on a thread-pool task, and the pin rebuild is then posted to the
                // main thread, where the map's pins are changed; oldValue is passed as null
                // because the handler does not read it.
                _ = Task.Run(async () =>
                {
                    await Task.Delay(2000);
                    MainThread.BeginInvokeOnMainThread(() => {
                        OnParkingAreaChanged(this, null, ParkingArea);
                    });
                });
            }
        }
        else if (propertyName == nameof(VisibleRegion))
        {
            // Rebuilding here makes POI pins appear or disappear as the user zooms across the 600
            // m radius limit.
            OnPointOfInterestsChanged(this, null, Pois);
        }

        base.OnPropertyChanged(propertyName);
    }

    private void ParkingAppMap_MapClicked(object? sender, MapClickedEventArgs e)
    {
        // If the command is missing or refuses a null parameter, the tap does nothing.
        if (MapTappedCommand?.CanExecute(null) != true)
        {
            return;
        }

        MapTappedCommand.Execute(null);
    }

    /// <summary>
    /// Displays the Points of Interest from the supplied parameter
    /// </summary>
    private static void OnPointOfInterestsChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        // A null collection returns before any removal, so the existing POI pins stay on the map.
        if (bindable is not ParkingAppMap map || newValue is not IEnumerable<Poi> pois)
        {
            return;
        }

        map.RemoveAllPinByType(PinType.PointOfInterest);

        // If VisibleRegion is null, the comparison is false and the pins are drawn; when the view
        // is zoomed out past 600 m, POIs are only removed.
        if (map.VisibleRegion?.Radius.Meters > 600)
        {
            return;
        }

        foreach (var poi in pois)
        {
            map.Pins.Add(new CustomPin
            {
                PinType = PinType.PointOfInterest,
                Label = poi.Name,
                Tag = poi,
                Location = poi.Location,
                ImageSource = map.GetPointOfInterestImageByPoiType(poi.Type)
            });
        }
    }

    /// <summary>
    /// Returns the image based on the Point of Interest type
    /// </summary>
    private ImageSource GetPointOfInterestImageByPoiType(PoiType poiType)
    {
        // Any POI type not listed here gets the "unknown" image.
        switch (poiType)
        {
            case PoiType.ENTRY:
                return ImageSource.FromFile("factory");
            case PoiType.EXIT:
                return ImageSource.FromFile("exit");
            case PoiType.BARRIER:
                return ImageSource.FromFile("entry");
            default:
                return ImageSource.FromFile("unknown");
        }
    }

    /// <summary>
    /// Removes the existing pins by the type (Parking area, POI)
    /// </summary>
    private void RemoveAllPinByType(PinType pinTypeToRemove)
    {
        // Removes one matching pin per pass and rescans each time, so Pins is never changed while
        // it is being enumerated; pins that are not CustomPin instances are left in place.
        while (Pins.Any(z => z is CustomPin customPin && customPin.PinType == pinTypeToRemove))
        {
            Pins.Remove(Pins.First(z => z is CustomPin customPin && customPin.PinType == pinTypeToRemove));
        }
    }

    /// <summary>
    /// Displays the Parking areas from the supplied parameter
    /// </summary>
    private static void OnParkingAreaChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        // As with POIs, a null collection leaves the current parking-area pins untouched.
        if (bindable is not ParkingAppMap map || newValue is not IEnumerable<ParkingArea> parkingAreas)
        {
            return;
        }

        map.RemoveAllPinByType(PinType.ParkingArea);

        foreach (var parkingArea in parkingAreas)
        {
            var customPin = new CustomPin
            {
                PinType = PinType.ParkingArea,
                Label = parkingArea.DisplayName,
                Address = parkingArea.StreetAndNumber,
                Tag = parkingArea,
                Location = parkingArea.Location,
                ImageSource = map.GetImageFileName(parkingArea.DisplayName, parkingArea.Utilization, parkingArea.IsParkedHere)
            };
            // A new handler is attached to each freshly created pin, because the pins are
            // recreated on every refresh.
            customPin.MarkerClicked += map.OnPinTapped;

            map.Pins.Add(customPin);
        }

        map.AdjustMapViewToFitAllParkingAreas();
    }

    /// <summary>
    /// Adjust the map to fit all the parking area pins
    /// </summary>
    private void AdjustMapViewToFitAllParkingAreas()
    {
        // Only parking-area pins set the view; POI pins are ignored.
        var pins = Pins.Where(z => z is CustomPin customPin && customPin.PinType == PinType.ParkingArea).ToList();

        if (!pins.Any())
        {
            return;
        }

        var maxLat = pins.Max(k => k.Location.Latitude);
        var maxLng = pins.Max(k => k.Location.Longitude);
        var minLat = pins.Min(k => k.Location.Latitude);
        var minLng = pins.Min(k => k.Location.Longitude);

        // Each extreme value is tied back to a pin that has it, so the spans below are measured
        // between real pin locations.
        var maxLatLocation = pins.FirstOrDefault(z => z.Location.Latitude == maxLat)?.Location;
        var maxLngLocation = pins.FirstOrDefault(z => z.Location.Longitude == maxLng)?.Location;
        var minLatLocation = pins.FirstOrDefault(z => z.Location.Latitude == minLat)?.Location;
        var minLngLocation = pins.FirstOrDefault(z => z.Location.Longitude == minLng)?.Location;

        var distanceLat = Distance.BetweenPositions(minLatLocation, maxLatLocation);
        var distanceLng = Distance.BetweenPositions(minLngLocation, maxLngLocation);

        // The larger of the north–south and east–west spans sets the zoom.
        var viewDistance = distanceLat.Meters > distanceLng.Meters ? distanceLat : distanceLng;

        // A single pin, or several pins at the same spot, gives a zero span, so a 1000 m view is
        // used instead.
        if (viewDistance.Meters == 0)
        {
            viewDistance = Distance.FromMeters(1000);
        }

        MainThread.BeginInvokeOnMainThread(() =>
        {
            // Centers on the midpoint of the extremes, with a radius of half the span plus a 220 m
            // margin. For example, spans of 2000 m and 800 m give a radius of 1000 + 220 = 1220 m.
            MoveToRegion(MapSpan.FromCenterAndRadius(
            new Location
            {
                Latitude = (minLatLocation.Latitude + maxLatLocation.Latitude) / 2,
                Longitude = (minLngLocation.Longitude + maxLngLocation.Longitude) / 2,
            }, distance: Distance.FromMeters((viewDistance.Meters / 2) + 220)));
        });
    }

    /// <summary>
    /// Handles the event when a pin marker is tapped on the map
    /// </summary>
    private void OnPinTapped(object? sender, PinClickedEventArgs e)
    {
        // Only pins tagged with a ParkingArea fire the command, and that area is its parameter.
        if (sender is not CustomPin customPin || customPin.Tag is not ParkingArea parkingArea)
        {
            return;
        }

        if (PinTappedCommand?.CanExecute(parkingArea) ?? false)
        {
            PinTappedCommand.Execute(parkingArea);
        }
    }

    /// <summary>
    /// Returns the required file name based on the conditions
    /// </summary>
    private string GetImageFileName(string parkingAreaName, double percentage, bool isParkedHere)
    {
        // Android gets the "2x" image variant and every other platform gets "1x".
        var densityPostfix = DeviceInfo.Current.Platform == DevicePlatform.Android ? "2x" : "1x";

        var result = $"p";

        // A result of -1 means no number is appended, leaving just "p" before the color.
        if (parkingAreaName.GetPNumberFromString() != -1)
        {
            result += parkingAreaName.GetPNumberFromString();
        }

        var pinColor = string.Empty;

        // Being parked here takes priority over utilization. Otherwise: below 90 is green, 90 to
        // 95 inclusive is yellow, above 95 up to 100 is red, and above 100 is gray. For example,
        // 92 is yellow, 100 is red and 101 is gray.
        if (isParkedHere)
        {
            pinColor = "blue";
        }
        else if (percentage > 100)
        {
            pinColor = "gray";
        }
        else if (percentage < 90)
        {
            pinColor = "green";
        }
        else if (percentage <= 95)
        {
            pinColor = "yellow";
        }
        else
        {
            pinColor = "red";
        }

        // For example, a name yielding 3 at 85% utilization on Android gives "p3green2x.png".
        result += $"{pinColor}{densityPostfix}.png";

        return result;
    }
}
