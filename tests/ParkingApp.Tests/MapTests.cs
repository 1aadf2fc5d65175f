/*
 * Checks the map screen: the pin icons for each area, the preview that opens from a pin and its
 * actions, and hiding the factory POI pins when the areas spread out.
 */
namespace ParkingApp.Tests;

/// <summary>The map's pins, POIs and preview.</summary>
public class MapTests
{
    [Fact]
    public void PinsByColourAndAPreviewThatOpensNavigatesParksAndFavours()
    {
        using var backend = new Backend(d => DetailTests.Area(d, "P22")["emptySpots"] = 20);
        var pages = Phone.Run(backend, new[] { "--pref", "HasCompletedOnboardingWizard=true", "--location", "47.66,9.47" },
            "tap Map", "wait 3", "screen", "tap [pin] P22", "tap [img gray_heart.png]", "tap Park My Car", "answer Mark", "wait 3", "screen",
            "tap map", "screen", "tap [pin] P26", "tap Navigate to parking", "tap P26", "screen").Split("[page] ");
        foreach (var pin in new[] { "P22 (p22yellow2x", "P24 (p24gray2x", "P26 (p26red2x", "P100 (p100yellow2x", "Car park Zeppelin (pgreen2x", "P22 entry (factory" })
            Assert.Contains("[pin] " + pin, pages[1]);
        Assert.Contains("[pin] P22 (p22blue2x", pages[2]);
        // 20 of 200 spots is the 10% shown.
        Assert.Contains("P22\n[img red_heart.png]\n200 Total capacity\n20 (10%) Parking spots available\n[icon F158]\nNavigate to parking\nUnpark My Car", pages[2]);
        Assert.DoesNotContain("Unpark My Car", pages[3]); // the preview closed
        Assert.Contains("[maps] 47.6606,9.4749", pages[3]);
        Assert.StartsWith("ParkingPlaceDetailView", pages[4]);
    }

    [Fact]
    public void PoisHideWhenThePinsSpanMoreThan600Metres()
    {
        using var backend = new Backend(d => DetailTests.Area(d, "Sportpark")["latitude"] = 47.67);
        var output = Phone.Run(backend, "tap Map", "wait 3", "screen");
        Assert.Contains("[pin] Sportpark", output);
        Assert.DoesNotContain("(factory)", output);
    }
}
