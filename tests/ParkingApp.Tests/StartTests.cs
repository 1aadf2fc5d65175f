namespace ParkingApp.Tests;

public class StartTests
{
    [Fact]
    public void FirstRunShowsOnboardingThroughMainApplicationAndMainActivity()
    {
        using var backend = new Backend();
        var output = Phone.Run(backend, Array.Empty<string>(), "screen");
        Assert.Contains("started MainApplication, MainActivity", output);
        Assert.Contains("[page] OnboardingView", output);
    }
}
