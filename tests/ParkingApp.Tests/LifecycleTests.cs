using System.Diagnostics;
using System.Text.Json.Nodes;

namespace ParkingApp.Tests;

public class LifecycleTests
{
    static void MoreSpotsAtP22(JsonNode data) => data["areas"][0]["emptySpots"] = 61;

    [Fact]
    public void ListTimerStopsOnSleep()
    {
        using var backend = new Backend();
        var output = RunChangingDataAsleep(backend, new[] { "sleep" }, MoreSpotsAtP22, "wait 30", "screen");
        Assert.Contains("60 (30%)", output.After("waited"));
        Assert.DoesNotContain("61 (", output);
    }

    [Fact]
    public void DetailTimerStopsOnSleepAndStartsOnResume()
    {
        using var backend = new Backend();
        var output = RunChangingDataAsleep(backend, new[] { "tap P22", "sleep" }, MoreSpotsAtP22, "wait 30", "screen", "resume", "wait 30", "screen");
        Assert.Contains("60 (30%)", output[..output.IndexOf("app resumes")].After("waited"));
        Assert.Contains("61 (30%)", output.After("app resumes"));
    }

    /// <summary>An onboarded start: types the first commands, then changes the data, then types the rest.</summary>
    static string RunChangingDataAsleep(Backend backend, string[] first, Action<JsonNode> edit, params string[] then)
    {
        using var process = Process.Start(new ProcessStartInfo("dotnet", $"AndroidDevice.dll --pref BackendUrl={backend.Url} --pref HasCompletedOnboardingWizard=true")
        {
            WorkingDirectory = Build.Output("AndroidDevice"),
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        });
        foreach (var command in first.Append("mark"))
            process.StandardInput.WriteLine(command);
        var output = "";
        for (var line = ""; !line.EndsWith("mark"); output += line + "\n")
            line = process.StandardOutput.ReadLine();
        backend.Edit(edit);
        foreach (var command in then.Append("quit"))
            process.StandardInput.WriteLine(command);
        output += process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
