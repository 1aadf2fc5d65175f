/*
 * Runs the app through Phone.Run to check the bottom bar, the profile name, the saved default view
 * and language, the contact mail fallback, and the legal and backend-switch items under More.
 */
namespace ParkingApp.Tests;

public class SettingsTests
{
    [Fact]
    public void BottomBarSwitchesPages()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, "tap Plants", "screen", "tap Map", "screen", "tap More", "screen", "tap [icon E882]", "screen");
        // Takes the lines that start with [page]; their second space-separated word is the page
        // name.
        var pages = output.Split('\n').Where(l => l.StartsWith("[page]")).Select(l => l.Split(' ')[1]);
        Assert.Equal(new[] { "PlantListView", "ParkingPlaceMapView", "SettingsView", "ParkingPlaceListView" }, pages);
    }

    [Theory]
    [InlineData("Carol", ", Carol")]
    [InlineData("", "")]
    public void NameChangeIsSavedAndTheListGreetsWithIt(string name, string greeting)
    {
        using var backend = new Backend();
        // The first prompt is cancelled, so Bob stays. The second prompt is answered with the new
        // name, which may be empty.
        var output = Phone.Run(backend, new[] { "--pref", "HasCompletedOnboardingWizard=true", "--pref", "UserFirstName=Bob" },
            "screen", "tap More", "tap Profile", "tap Bob", "cancel", "tap Bob", "answer " + name, "screen", "back", "tap [icon E882]", "screen");
        Assert.Contains("[prompt] Set user name", output);
        Assert.DoesNotContain("Bob", output.After("[page] ProfileView"));
        // With an empty name the greeting has no comma: only the time of day, then Parking Areas.
        Assert.Matches("\\n(Morning|Afternoon|Evening)" + greeting + "\\nParking Areas\\n", output.After("[page] ParkingPlaceListView"));
    }

    [Fact]
    public void DefaultViewAndLanguageAreSavedAndUsedAtTheNextStart()
    {
        using var backend = new Backend();
        // The data directory keeps preferences between the two runs.
        var data = new[] { "--data", Directory.CreateTempSubdirectory("phone").FullName, "--pref", "HasCompletedOnboardingWizard=true" };
        var output = Phone.Run(backend, data, "tap More", "tap Default view", "answer Map", "tap Language", "answer Deutsch", "screen");
        Assert.Contains("Standardansicht\nKarte\n", output.After("[page]"));
        Assert.Contains("Sprache\nDeutsch\n", output.After("[page]"));
        output = Phone.Run(backend, data, "screen");
        Assert.Contains("[page] ParkingPlaceMapView", output);
        // The German label at the second start shows that the language was kept as well as the map
        // view.
        Assert.Contains("Liste\n", output);
        Directory.Delete(data[1], true);
    }

    [Theory]
    [InlineData("--pref", "[email] to=it-support@company.example")]
    [InlineData("--no-email", "[alert] Oops | There was a problem while performing the last action. Please try again later. | Continue\nanswered Continue\n[clipboard] it-support@company.example\n[alert] Using new Clipboard value")]
    public void ContactComposesAMailElseCopiesTheAddress(string option, string expected)
    {
        using var backend = new Backend();
        // Distinct drops the repeated --pref in the first row, leaving only the onboarding flag.
        // The second row adds --no-email, so the app alerts and copies the address instead of
        // composing a mail.
        var options = new[] { "--pref", "HasCompletedOnboardingWizard=true", option }.Distinct().ToArray();
        Assert.Contains(expected, Phone.Run(backend, options, "tap More", "tap Contact", "tap Technical contact", "answer Continue"));
    }

    [Fact]
    public void LegalsPrivacyPolicyAndBackendSheet()
    {
        using var backend = new Backend();
        var dir = Directory.CreateTempSubdirectory("phone").FullName;
        // Tapping App version twice opens the environment sheet. Choosing Localhost stores the
        // localhost backend URL in preferences.json under the data directory.
        var output = Phone.Run(backend, new[] { "--data", dir, "--pref", "HasCompletedOnboardingWizard=true" },
            "tap More", "tap Legals", "tap Privacy Policy", "screen", "back", "tap App version", "tap App version", "answer Localhost");
        Assert.Contains("[browser] https://www.company.example/site/meta/en/data_protection.html", output);
        Assert.Contains("Privacy Policy Your name, favourites and settings are stored only on this device.", output.After("[page] WebViewView"));
        Assert.Contains("[sheet] Switch Environment | Development | Production | Localhost", output);
        Assert.Contains("\"BackendUrl\":\"http://localhost:5006/\"", File.ReadAllText(Path.Combine(dir, "preferences.json")));
        Directory.Delete(dir, true);
    }
}
