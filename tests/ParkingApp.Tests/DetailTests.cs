/*
 * Drives the app through Phone.Run against a Backend whose data file each test edits, then asserts
 * on the printed output. Edits made in the Backend constructor apply before the app starts, and
 * Action steps apply once the commands before them have finished. Most tests split the output at
 * "[page] ", so pages[0] is everything before the first dump.
 */
using System.Text.Json.Nodes;

namespace ParkingApp.Tests;

/// <summary>Details, attachments, favourite, park car, navigate / shuttle.</summary>
public class DetailTests
{
    /// <summary>
    /// Returns the live node of the area with that display name, so assigning to it changes the
    /// data being edited. First throws when no area has that name.
    /// </summary>
    internal static JsonNode Area(JsonNode data, string name) => data["areas"].AsArray().First(a => (string)a["displayName"] == name);

    [Fact]
    public void DetailsShowTodayAWeekdayTappedAndTheShieldOfAnOfflineArea()
    {
        // Day numbers follow DayOfWeek, which starts at Sunday = 0, so on a Saturday (6) the other
        // day is (6 + 1) % 7 = 0. The label array at the tap is indexed the same way, starting
        // with "So".
        int today = (int)DateTime.Now.DayOfWeek, other = (today + 1) % 7;
        // Gives P22 one statistics row for today (hour 8, ratio 50, 77 free) and one for the other
        // day (hour 9, ratio 60, 55 free). The server maps each row as hour, utilization ratio,
        // free count.
        using var backend = new Backend(d => d["statistics"]["aaaaaaaa-0000-0000-0000-000000000022"] = JsonNode.Parse($"{{\"{today}\":[[8,50,77]],\"{other}\":[[9,60,55]]}}"));
        var pages = Phone.Run(backend, "tap P22", "screen", "tap " + new[] { "So", "Mo", "Di", "Mi", "Th", "Fr", "Sa" }[other], "screen",
            "tap [icon F2A8]", "tap P24", "screen").Split("[page] ");
        Assert.Contains("P22\nPlant 1 Werkstraße 22\n[img stream]\n200 Total capacity\n60 (30%) Parking spots available\n", pages[1]);
        Assert.Contains("\n77\n", pages[1]);
        // Today has only the hour-8 row, so the chart is expected to print 23 "NA" lines.
        Assert.Equal(23, pages[1].Split('\n').Count(line => line == "NA"));
        Assert.Contains("Guest Parking Totals10", pages[1]);
        // After tapping the other weekday, its 55 shows and today's 77 is gone.
        Assert.Contains("\n55\n", pages[2]);
        Assert.DoesNotContain("\n77\n", pages[2]);
        // The back icon leads to the list, so the tap on P24 is logged as hitting a
        // ParkingListElement before the third dump.
        Assert.Contains("tapped \"P24\" (ParkingListElement)", pages[2]);
        Assert.Contains("P24\n[icon F60A]\nPlant 2 Werkstraße 24", pages[3]);
        Assert.Contains("Hang on", pages[3]);
        // P24 shows the "Hang on" shield instead of the available-spots line.
        Assert.DoesNotContain("Parking spots available", pages[3]);
    }

    [Fact]
    public void DetailsRefreshEvery30SecondsAndCloseWhenTheAreaIsGone()
    {
        using var backend = new Backend();
        // The first edit runs once "tap P22" is done. Twenty of P22's 200 spots is 10%, which the
        // next 30 s refresh must show. After the area is removed, the following refresh must leave
        // the detail page for the list.
        var pages = Phone.Run(backend, "tap P22", (Action<JsonNode>)(d => Area(d, "P22")["emptySpots"] = 20), "wait 30", "screen",
            (Action<JsonNode>)(d => d["areas"].AsArray().Remove(Area(d, "P22"))), "wait 30", "screen").Split("[page] ");
        Assert.Contains("20 (10%) Parking spots available", pages[1]);
        Assert.StartsWith("ParkingPlaceListView", pages[2]);
    }

    [Fact]
    public void AttachmentsOpenAtTheLogoStepBothWaysAndExit()
    {
        using var backend = new Backend(d =>
        {
            // Each entry yields an id ending in its first character and a type from the rest. For
            // example, "2Image" gives id …0002 with type Image, which puts the logo second in the
            // list.
            Area(d, "P22")["attachmentIds"] = JsonNode.Parse("[" + string.Join(",", new[] { "2Image", "1Logo", "4Image", "9Image" }
                .Select(a => $"{{\"id\":\"cccccccc-0000-0000-0000-00000000000{a[0]}\",\"type\":\"{a[1..]}\"}}")) + "]");
            foreach (var a in d["attachments"].AsArray())
                a["mimeType"] = "image/" + ((string)a["originalFileName"])[..^4];
        });
        // The viewer opens on the logo. Previous goes to the entrance, which has no Previous icon.
        // Two Next taps reach the third entry, and one more reaches the …09 entry, which raises
        // the Oops alert. The F15B icon then returns to the detail page.
        var pages = Phone.Run(backend, "tap P22", "tap [img stream]", "screen", "tap [icon F2A8]", "screen", "tap [icon F2AE]",
            "tap [icon F2AE]", "screen", "tap [icon F2AE]", "answer Continue", "tap [icon F15B]", "screen").Split("[page] ");
        Assert.Contains("data:image/p22-logo;", pages[1]);
        Assert.Contains("[icon F2A8]", pages[1]); // Previous
        Assert.Contains("[icon F2AE]", pages[1]); // Next
        Assert.Contains("data:image/p22-entrance;", pages[2]);
        Assert.DoesNotContain("[icon F2A8]", pages[2]);
        Assert.Contains("data:image/p100-site-plan;", pages[3]);
        Assert.Contains("[alert] Oops | Can't open the selected attachment.", pages[3]);
        Assert.StartsWith("ParkingPlaceDetailView", pages[4]);
    }

    [Fact]
    public void FavouriteIsSavedAndSortsFirst()
    {
        using var backend = new Backend();
        // A fresh temp folder shared by both runs lets the second start of the app read the
        // favourite saved by the first.
        var options = new[] { "--pref", "HasCompletedOnboardingWizard=true", "--data", Directory.CreateTempSubdirectory().FullName };
        // Once P26 is marked, it is listed right after the header with a red heart.
        Assert.Contains("Capacity\nP26\n[img red_heart.png]\n", Phone.Run(backend, options, "tap P26", "tap [img gray_heart.png]", "back", "screen"));
        var output = Phone.Run(backend, options, "tap [img red_heart.png]", "screen");
        Assert.Contains("[analytics] UnmarkParkingAreaFavourite", output);
        Assert.Contains("P26\n[img gray_heart.png]\n", output);
    }

    [Fact]
    public void ParkCarMarksWithAFixAndUnmarksAgain()
    {
        using var backend = new Backend();
        // The --location fix is what makes Park My Car ask with the Mark alert. After going back,
        // P100 heads the list with the parked-vehicle line.
        var output = Phone.Run(backend, new[] { "--pref", "HasCompletedOnboardingWizard=true", "--location", "47.66,9.47" },
            "tap P100", "tap Park My Car", "answer Mark", "back", "screen", "tap P100", "tap Unpark My Car", "answer Unmark", "screen");
        Assert.Contains("[alert] Mark me as parked", output);
        Assert.Contains("Capacity\nP100\n[img gray_heart.png]\nPlant 2, Plant 10\n[icon F05B]\nYour parked vehicle\n", output);
        Assert.Contains("[alert] Unmark parked place", output);
        // Only the last dump is checked, so the earlier Unpark button does not count.
        Assert.DoesNotContain("Unpark My Car", output.After("[page]"));
    }

    [Fact]
    public void ParkCarWithoutAFixMarksNothing()
    {
        using var backend = new Backend();
        // No --location is given, so there is no fix. No alert appears and the button keeps its
        // Park label.
        var output = Phone.Run(backend, "tap P100", "tap Park My Car", "screen");
        Assert.DoesNotContain("[alert]", output);
        Assert.Contains("Park My Car", output.After("[page]"));
        Assert.DoesNotContain("Unpark", output);
    }

    [Fact]
    public void NavigateOpensTheMapsAppAndTheShuttleLinkItsStorePage()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, "tap P22", "tap Navigate to parking", "tap Open ZF Shuttle");
        Assert.Contains("[maps] 47.6612,9.4731", output);
        Assert.Contains("[launcher] https://play.google.com/store/apps/details?id=com.example.shuttle", output);
    }
}
