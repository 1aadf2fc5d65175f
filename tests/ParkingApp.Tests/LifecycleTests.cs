using System.Text.Json.Nodes;

namespace ParkingApp.Tests;

public class LifecycleTests
{
    static readonly Action<JsonNode> MoreSpotsAtP22 = data => data["areas"][0]["emptySpots"] = 61;

    [Fact]
    public void ListTimerStopsOnSleep()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, "sleep", MoreSpotsAtP22, "wait 30", "screen");
        Assert.Contains("60 (30%)", output.After("waited"));
        Assert.DoesNotContain("61 (", output);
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
