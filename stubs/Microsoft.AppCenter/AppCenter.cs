// Stand-in for the Microsoft.AppCenter packages (not served here): only what the app calls; each call is one stdout line.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string>? properties = null) =>
            Console.WriteLine($"[analytics] {name}");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string>? properties = null) =>
            Console.WriteLine($"[error] {exception.GetType().Name}: {exception.Message}");
    }
}
