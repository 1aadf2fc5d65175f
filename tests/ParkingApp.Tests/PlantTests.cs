/*
 * Checks the order and totals on the plants page and the PlantListItem figures, which count only
 * areas that are online.
 */
using com.ZF.ParkingApp.Mobile.Entities;

namespace ParkingApp.Tests;

public class PlantTests
{
    [Fact]
    public void PlantsShowOnlineFiguresInNameOrderAndATapFiltersTheList()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, "tap Plants", "screen", "tap Plant 2", "screen");
        // Percentages are rounded to whole numbers: 63/320 is 19.7, shown as 20, and 30/400 is
        // 7.5, shown as 8.
        Assert.Contains("Plants\nPlant 1\n320 Total capacity\n63 (20%) Parking spots available\nPlant 2\n400 Total capacity\n30 (8%) Parking spots available\n+1 OFF\n"
            + "Plant 3\n60 Total capacity\n12 (20%) Parking spots available\nPlant 10\n480 Total capacity\n80 (17%)", output);
        var list = output.After("[page]");
        Assert.Contains("Plant 2 Parking", list);
        Assert.Contains("P24", list);
        Assert.DoesNotContain("P22", list);
    }

    [Theory]
    [InlineData(new[] { 30, -1, 50 }, new[] { 400, 150, 80 }, 80, 480, 16.67, 83.33, 1)]
    [InlineData(new[] { -1, -1 }, new[] { 100, 50 }, 0, 0, 0, 0, 2)]
    public void PlantFiguresCountOnlyOnlineAreas(int[] empty, int[] total, int free, int capacity, double percentage, double utilization, int offline)
    {
        var plant = new PlantListItem { ParkingAreas = empty.Select((e, i) => new ParkingArea { EmptySpots = e, TotalCapacity = total[i] }).ToList() };
        Assert.Equal((free, capacity, offline), (plant.OnlineEmptySpots, plant.OnlineTotal, plant.OfflineTotal));
        Assert.Equal(percentage, plant.OnlinePercentage, 2);
        Assert.Equal(utilization, plant.OnlineUtilization, 2);
    }
}
