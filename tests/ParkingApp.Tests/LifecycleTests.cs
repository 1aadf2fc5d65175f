/*
 * Checks that the 30-second polls of the list and detail pages stop while the app sleeps and
 * restart on resume, and only for the page on screen. Each test compares the output before the
 * "app resumes" line with the output after it.
 */
using System.Text.Json.Nodes;

namespace ParkingApp.Tests;

public class LifecycleTests
{
    /// <summary>
    /// The first area is P22. Sixty-one of its 200 spots is 30.5%, which the tests expect as 31%.
    /// </summary>
    static readonly Action<JsonNode> MoreSpotsAtP22 = data => data["areas"][0]["emptySpots"] = 61;
    /// <summary>
    /// Replacing the areas array with a string makes the server fail to read its data, so each poll
    /// logs an error.
    /// </summary>
    internal static readonly Action<JsonNode> ServerFails = data => data["areas"] = "unreadable";

    [Fact]
    public void ListTimerStopsOnSleepAndStartsOnResume()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, "sleep", MoreSpotsAtP22, "wait 30", "screen", "resume", "wait 30", "screen");
        // The last dump before resuming still shows 60, so no poll ran during sleep.
        Assert.Contains("60 (30%)", output[..output.IndexOf("app resumes")].After("waited"));
        Assert.Contains("61 (31%)", output.After("app resumes"));
    }

    [Fact]
    public void ResumeRestartsOnlyThePageOnScreen()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, "tap P22", "back", "sleep", "resume", ServerFails, "wait 30");
        Assert.Single(output.After("app resumes").Split('\n'), line => line.StartsWith("[error]")); // the list's poll, not the left P22 page's
    }

    [Fact]
    public void DetailTimerStopsOnSleepAndStartsOnResume()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, "tap P22", "sleep", MoreSpotsAtP22, "wait 30", "screen", "resume", "wait 30", "screen");
        Assert.Contains("60 (30%)", output[..output.IndexOf("app resumes")].After("waited"));
        Assert.Contains("61 (31%)", output.After("app resumes"));
    }
}
