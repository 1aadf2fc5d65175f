/*
 * Runs the app through Phone.Run against a Backend and checks the parking-area list: totals and
 * greeting, area order, periodic refresh, the translated error on an empty server and the stored
 * location filter. Options such as --pref seed settings before start, and the strings after them
 * are screen actions taken in order.
 */
using System.Text.Json.Nodes;

namespace ParkingApp.Tests;

public class ListTests
{
    /// <summary>
    /// Marks onboarding as done so the list opens at start; tests concatenate their own options
    /// onto it.
    /// </summary>
    static readonly string[] Onboarded = { "--pref", "HasCompletedOnboardingWizard=true" };

    [Fact]
    public void ListShowsEveryAreaParkedFavouriteThenByNumberWithTotalsAndGreeting()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, Onboarded.Concat(new[] { "--pref", "UserFirstName=Alice",
            "--pref", "FavouriteParkingLots=['aaaaaaaa-0000-0000-0000-0000000000c2']",
            "--pref", "ParkingLocation={'ParkingAreaId':'aaaaaaaa-0000-0000-0000-000000000026'}" }).ToArray(), "screen");
        // 155 free of 860 is 18.02 percent, shown rounded as 18%.
        Assert.Matches(@"\n(Morning|Afternoon|Evening), Alice\nParking Areas\n155\nTotal free\n860\nTotal available\n18%", output);
        var names = new[] { "P26", "Sportpark", "Car park Zeppelin", "P22", "P24", "P100" };
        // Keeping only the lines equal to one of the names checks their order. After P26 and
        // Sportpark, the rest follow the name comparer, which puts a name without a P number
        // before P22.
        Assert.Equal(names, output.Split('\n').Where(names.Contains));
    }

    [Fact]
    public void CountsAndPercentagesRefreshInPlaceEvery30Seconds()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, (Action<JsonNode>)(data => data["areas"][0]["emptySpots"] = 70), "wait 30", "screen");
        // Total free rising by 10 to 165 means the changed area reported 60 before. Showing 70 as
        // 35% puts its capacity at 200.
        Assert.Contains("165\nTotal free", output.After("waited 30"));
        Assert.Contains("70 (35%) Parking spots available", output.After("waited 30"));
    }

    [Fact]
    public void EmptyServerShowsNoResultsAndTheFilterErrorIsTranslatedAndTracked()
    {
        using var backend = new Backend(data => data["areas"] = new JsonArray());
        var output = Phone.Run(backend, Onboarded.Concat(new[] { "--pref", "Culture=de" }).ToArray(), "screen", "tap Parkplätze");
        Assert.Contains("Wir konnten keine Ergebnisse", output);
        Assert.Contains("[error] ArgumentNullException", output);
        Assert.Contains("[alert] Hoppla | Nach dem ausgewählten Werk kann nicht gefiltert werden. | Weiter", output);
    }

    [Fact]
    public void FilterKeepsTheLastPlantHidesOfflineAreasAndIsUsedAtTheNextStart()
    {
        using var backend = new Backend();
        // A temporary data directory carries the filter into the second run. Deleting it before
        // the asserts avoids leaving it behind when one fails.
        var data = Directory.CreateTempSubdirectory().FullName;
        var options = Onboarded.Concat(new[] { "--data", data }).ToArray();
        var output = Phone.Run(backend, options, "tap Parking Areas", "tap Plant 1", "tap Plant 10", "tap Plant 3", "tap Plant 2",
            "tap Only live data", "tap Apply", "screen");
        Assert.Contains("\"Plant 2\" is not enabled", output);
        var next = Phone.Run(backend, options, "screen");
        Directory.Delete(data, true);
        foreach (var screen in new[] { output.After("[page]"), next })
        {
            Assert.Contains("Plant 2 Parking\n30\nTotal free\n400\n", screen);
            Assert.Contains("P100", screen);
            // P24 belongs to Plant 2, as PlantTests shows, so its absence comes from Only live
            // data.
            Assert.DoesNotContain("P24", screen);
        }
    }

    [Fact]
    public void SavedFilterMatchingNothingIsDropped()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, Onboarded.Concat(new[] { "--pref", "LastUsedLocationFilters=['Plant 9']" }).ToArray(), "screen");
        Assert.Contains("Parking Areas\n155\nTotal free", output);
    }
}
