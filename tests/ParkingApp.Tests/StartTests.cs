/*
 * Covers startup: onboarding on the first run and skipping it afterwards, the version and
 * maintenance check fed by the backend, the crash alert when no server answers, and the user
 * configuration defaults. Most tests go through Phone.Run. VersionStatusBranches and the
 * configuration test instead build App and PreferencesUserConfigurationService directly, swapping
 * MAUI's static AppInfo and Preferences through Set. Fake uses DispatchProxy so that one lambda,
 * keyed by method name, answers every call on an interface.
 */
#pragma warning disable CS0618 // Application.MainPage: the app sets it
using System.Reflection;
using banditoth.MAUI.Multilanguage.Interfaces;
using banditoth.MAUI.MVVM.Interfaces;
using com.ZF.ParkingApp.DataTransferObjects;
using com.ZF.ParkingApp.Mobile;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;
using com.ZF.ParkingApp.Mobile.Services;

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

    [Fact]
    public void OnboardingGoesPastThePermissionSavesTheNameAndIsNotShownAgain()
    {
        using var backend = new Backend();
        var data = new[] { "--data", Directory.CreateTempSubdirectory("phone").FullName };
        // After four Next taps the fifth onboarding page shows. Continue then dismisses the alert
        // there, and Alice answers the name prompt.
        var output = Phone.Run(backend, data, "tap Next", "tap Next", "tap Next", "tap Next", "screen", "answer Continue", "tap Next", "answer Alice", "tap Next", "screen");
        Assert.Contains("[img onboarding_5]", output.After("[page] OnboardingView"));
        Assert.Contains("[alert] Oops | There was a problem", output.After("[page] OnboardingView")); // no permission requests on this host
        Assert.Contains("[prompt] Set user name", output);
        Assert.Contains("[page] ParkingPlaceListView", output.After("[page]"));
        // A second run on the same data directory starts on the list with the saved name.
        output = Phone.Run(backend, data, "screen");
        Assert.Contains("[page] ParkingPlaceListView", output);
        Assert.Contains("Alice", output);
        Directory.Delete(data[1], true);
    }

    [Theory]
    [InlineData(true, "1.0.0", "OK", "[alert] ZF ParkingApp: Maintenance")]
    [InlineData(false, "2.0.0", "Get the Latest", "[launcher] https://play.google.com/store/apps/details?id=com.ZF.ParkingApp")]
    public void VersionCheckAlertsAndChecksAgain(bool maintenance, string minimumVersion, string answer, string expected)
    {
        using var backend = new Backend(data =>
        {
            data["version"]["maintenance"] = maintenance;
            data["version"]["minimumVersion"] = minimumVersion;
        });
        // Row one sets maintenance; row two requires 2.0.0, and its answer opens the store
        // launcher. After answering, the alert comes back and the list never shows.
        var output = Phone.Run(backend, "answer " + answer, "screen", LifecycleTests.ServerFails, "wait 30");
        Assert.Contains(expected, output);
        Assert.Contains("[alert]", output.After("answered"));
        Assert.DoesNotContain("[page] ParkingPlaceListView", output);
        Assert.DoesNotContain("[error]", output); // the list page waiting behind the alert does not poll
    }

    [Fact]
    public void UnreachableServerShowsOopsThenTheStartPage()
    {
        // The list's own failed fetch alerts too, before or after the Oops.
        var output = Phone.Run(null, "answer Understood", "answer Continue", "answer Understood", "screen");
        Assert.Contains("[alert] Oops | The app has crashed.", output);
        Assert.Contains("[page] ParkingPlaceListView", output.After("answered Understood"));
    }

    [Theory]
    [InlineData("WARNING_INFO", "")]
    [InlineData("UNDER_MAINTENANCE UPDATE_INFO", "AppStatus_Maintenance_Title")]
    public void VersionStatusBranches(string statuses, string alerts)
    {
        // The installed version reads as 1.0.0 through a fake MAUI AppInfo.
        Set(typeof(AppInfo), Fake<IAppInfo>.Make((m, a) => m == "get_VersionString" ? "1.0.0" : null));
        // Each backend call dequeues the next status, so row two feeds UNDER_MAINTENANCE first and
        // UPDATE_INFO second.
        var answers = new Queue<AppStatus>(statuses.Split(' ').Select(Enum.Parse<AppStatus>));
        var shown = new List<string>();
        var page = new ContentPage();
        var app = new App(Fake<INavigator>.Make((m, a) => null),
            Fake<IUserConfiguration>.Make((m, a) => m == "get_HasCompletedOnboardingWizard" ? true : m == "get_DefaultView" ? DefaultViewType.List : null),
            Fake<ITranslator>.Make((m, a) => m == "GetTranslation" ? a[0] : null),
            Fake<IPageCache>.Make((m, a) => page),
            Fake<IParkingAppBackend>.Make((m, a) => Task.FromResult(new VersionInfo { Status = answers.Dequeue() })),
            Fake<IPopups>.Make((m, a) => { shown.Add((string)a[0]); return Task.CompletedTask; }));
        // The translator fake returns its key, so shown collects translation keys. Only the
        // maintenance title appears, and WARNING_INFO shows nothing.
        Assert.Equal(alerts, string.Join(" ", shown));
        Assert.Same(page, app.MainPage);
    }

    [Fact]
    public void ConfigurationStartsWithListAndTheSystemCultureAndKeepsTheChoices()
    {
        var values = new Dictionary<string, object>();
        // A dictionary backs the preferences: Get falls back to the default passed as its second
        // argument.
        Set(typeof(Preferences), Fake<IPreferences>.Make((m, a) => m switch
        {
            "Get" => values.GetValueOrDefault((string)a[0], a[1]),
            "Set" => values[(string)a[0]] = a[1],
            "Remove" => values.Remove((string)a[0]),
            _ => null,
        }));
        var configuration = new PreferencesUserConfigurationService();
        Assert.Equal((DefaultViewType.List, false, false), (configuration.DefaultView, configuration.UserChangedCulture, configuration.HasCompletedOnboardingWizard));
        configuration.DefaultView = DefaultViewType.Map;
        configuration.Culture = "de";
        Assert.Equal((DefaultViewType.Map, true), (configuration.DefaultView, configuration.UserChangedCulture));
    }

    /// <summary>
    /// Finds the first non-public static SetDefault or SetCurrent on the MAUI static class and
    /// passes it the fake, which replaces the implementation its static members use. First throws
    /// if neither exists.
    /// </summary>
    static void Set(Type essential, object service) =>
        essential.GetMethods(BindingFlags.Static | BindingFlags.NonPublic).First(m => m.Name is "SetDefault" or "SetCurrent").Invoke(null, new[] { service });

    // An interface answering each call with the function's value (null: the type's default).
    public class Fake<T> : DispatchProxy
    {
        Func<string, object[], object> _on;

        /// <summary>
        /// A null answer for a value-type result becomes that type's default, such as false for a
        /// bool getter, since null cannot be unboxed to it. Void and reference results stay null.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) =>
            _on(method.Name, args) ?? (method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null);

        /// <summary>
        /// DispatchProxy.Create builds the interface proxy. The cast goes through object because T
        /// is unrelated to Fake&lt;T&gt; at compile time.
        /// </summary>
        public static T Make(Func<string, object[], object> on)
        {
            var fake = Create<T, Fake<T>>();
            ((Fake<T>)(object)fake)._on = on;
            return fake;
        }
    }
}
