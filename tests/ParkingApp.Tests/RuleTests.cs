/*
 * Unit checks on the name comparers, the P-number parser and the location filter popup's view
 * model, run without a phone or backend.
 */
using com.ZF.ParkingApp.Mobile.Comparers;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Extensions;
using com.ZF.ParkingApp.Mobile.PopupViewModel;

namespace ParkingApp.Tests;

public class RuleTests
{
    [Theory]
    [InlineData("P22", "P100", -1)]
    [InlineData("Plant 10", "Plant 2", 1)]
    [InlineData("Car park Zeppelin", "P22", -1)]
    [InlineData("p5", "P5", 0)]
    [InlineData("P2", "P2a", -1)]
    [InlineData(null, "P1", -1)]
    public void NamesSortWithTheirNumbersInNumberOrder(string x, string y, int sign)
    {
        // Both comparers must agree, and swapping the arguments must flip the sign. P22 sorts
        // before P100 by number, case is ignored, a shorter prefix comes first and null comes
        // before any name.
        Assert.Equal(sign, Math.Sign(ParkingAreaNameComparer.GetSortByNameComparer().Compare(x, y)));
        Assert.Equal(-sign, Math.Sign(PlantNameComparer.GetSortByNameComparer().Compare(y, x)));
    }

    [Theory]
    [InlineData("P26", 26)]
    [InlineData("Garage P5 north", 5)]
    [InlineData("Sportpark", -1)]
    [InlineData("SP26", -1)]
    [InlineData(null, -1)]
    public void PNumberIsReadFromTheName(string name, int number) => Assert.Equal(number, name.GetPNumberFromString());

    [Fact]
    public void FilterPopupKeepsTheLastCheckedPlantAndReturnsTheChoice()
    {
        FilterPopupResult result = null;
        var popup = new LocationFilterPopupViewModel();
        popup.Initialize(new[] { "Plant 1", "Plant 2", "Plant 3" }, new[] { "Plant 2" }, false, r => result = r);
        Assert.Equal(new[] { false, true, false }, popup.AllLocations.Select(z => z.IsSelected));
        Assert.Same(popup.AllLocations[1], popup.LastSelectedLocationSelectorItem);

        popup.AllLocations[2].IsSelected = true;
        popup.OnLocationSelectedCommand.Execute(null);
        // With two plants checked, no single plant is the last one checked.
        Assert.Null(popup.LastSelectedLocationSelectorItem);

        popup.ShowLiveDataOnly = true;
        popup.ApplyCommand.Execute(null);
        Assert.Equal(new[] { "Plant 2", "Plant 3" }, result.SelectedLocations);
        Assert.True(result.ShowOnlyLiveData && !result.IsDiscarded);

        // Discard calls the callback again, which replaces result.
        popup.DiscardCommand.Execute(null);
        Assert.True(result.IsDiscarded);
    }
}
