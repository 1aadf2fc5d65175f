/*
 * Exercises the app's value converters and its map pin image chooser by calling them directly,
 * outside any page. The colour and shield tests only construct converters, while the pin test
 * first installs an Android device through reflection and then calls a non-public method on a map
 * built without its constructor.
 */
using System.Globalization;
using System.Reflection;
using com.ZF.ParkingApp.Mobile.Converters;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.UserControls;

namespace ParkingApp.Tests;

/// <summary>The colour and threshold rules behind the counter bar, the no-live-data shield and the map pins.</summary>
public class ConverterTests
{
    /// <summary>
    /// The cases fix the boundaries: 89.9 is green, 90 and 95 are yellow, 95.1 and 100 are red, and
    /// 100.7 is gray. The expected colour is looked up by name among the static Colors fields so
    /// that the attribute data can stay string constants.
    /// </summary>
    [Theory]
    [InlineData(89.9, "Green")]
    [InlineData(90, "Yellow")]
    [InlineData(95, "Yellow")]
    [InlineData(95.1, "Red")]
    [InlineData(100, "Red")]
    [InlineData(100.7, "Gray")]
    public void UtilizationColour(double utilization, string colour) =>
        Assert.Equal(typeof(Colors).GetField(colour).GetValue(null), new UtilizationToColorConverter().Convert(utilization, null, null, CultureInfo.InvariantCulture));

    // The detail page shows the counter bar, chart and free row for EmptySpots >= 0 and the shield for an offline area (< 0).
    [Theory]
    [InlineData(5, true)]
    [InlineData(0, true)]
    [InlineData(-1, false)]
    public void LiveDataOrShield(int emptySpots, bool live)
    {
        // The converter parameter 0 is the threshold, and 0 empty spots still counts as live, so
        // the greater-than test passes on equality and the lower-than test does not.
        Assert.Equal(live, new GreaterThanToTrueConverter().Convert(emptySpots, null, 0, CultureInfo.InvariantCulture));
        Assert.Equal(!live, new LowerThanToTrueConverter().Convert(emptySpots, null, 0, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// With a total of 100, empty counts of 11, 10 and 5, and 4 give green, yellow, yellow and red.
    /// An empty count of -1 gives gray, or blue when parkedHere is true. A name other than P7 gets
    /// the bare "p" prefix.
    /// </summary>
    [Theory]
    [InlineData("P7", 100, 11, false, "p7green2x.png")]
    [InlineData("P7", 100, 10, false, "p7yellow2x.png")]
    [InlineData("P7", 100, 5, false, "p7yellow2x.png")]
    [InlineData("P7", 100, 4, false, "p7red2x.png")]
    [InlineData("P7", 150, -1, false, "p7gray2x.png")]
    [InlineData("P7", 150, -1, true, "p7blue2x.png")]
    [InlineData("Sportpark", 100, 50, false, "pgreen2x.png")]
    public void MapPinImage(string name, int total, int empty, bool parkedHere, string image)
    {
        // DeviceInfo.Current is replaced through its non-public static SetCurrent with a proxy, so
        // platform checks inside the image chooser see Android.
        typeof(DeviceInfo).GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { DispatchProxy.Create<IDeviceInfo, AndroidDevice>() });
        var area = new ParkingArea { DisplayName = name, TotalCapacity = total, EmptySpots = empty };
        // GetUninitializedObject skips the map's constructor, so no view setup runs before the
        // non-public GetImageFileName is invoked by reflection.
        var map = (ParkingAppMap)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(ParkingAppMap));
        Assert.Equal(image, typeof(ParkingAppMap).GetMethod("GetImageFileName", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(map, new object[] { area.DisplayName, area.Utilization, parkedHere }));
    }

    /// <summary>
    /// Every member called through this proxy answers DevicePlatform.Android, whatever its name or
    /// arguments.
    /// </summary>
    public class AndroidDevice : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) => DevicePlatform.Android;
    }
}
