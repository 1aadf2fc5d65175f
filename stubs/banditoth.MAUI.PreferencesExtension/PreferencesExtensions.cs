// Stand-in for the banditoth.MAUI.PreferencesExtension package (not served here): only what the app calls.
using Newtonsoft.Json;

namespace banditoth.MAUI.PreferencesExtension
{
    // Objects are kept as JSON string preferences.
    public static class PreferencesExtensions
    {
        public static T GetObject<T>(this IPreferences preferences, string key, T defaultValue)
        {
            string json = preferences.Get<string>(key, null, null);
            return json == null ? defaultValue : JsonConvert.DeserializeObject<T>(json);
        }

        public static void SetObject<T>(this IPreferences preferences, string key, T value)
        {
            if (value == null)
                preferences.Remove(key, null);
            else
                preferences.Set(key, JsonConvert.SerializeObject(value), null);
        }
    }
}
