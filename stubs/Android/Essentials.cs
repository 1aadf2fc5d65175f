// Stand-in for MAUI Essentials on Android: the device services the app calls; each thing the device does for the app prints one line.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace Android
{
    // Every value is kept as a string in a JSON file and converted on Get.
    internal class FilePreferences : IPreferences
    {
        private readonly string _file;
        private readonly Dictionary<string, string> _values;

        public FilePreferences(string file)
        {
            _file = file;
            _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();
        }

        /// <summary>
        /// The sharedName argument is ignored here and in the other members, so every name shares
        /// one store; MAUI keeps a separate store for each shared name.
        /// </summary>
        public bool ContainsKey(string key, string sharedName) => _values.ContainsKey(key);

        public void Remove(string key, string sharedName)
        {
            _values.Remove(key);
            Save();
        }

        public void Clear(string sharedName)
        {
            _values.Clear();
            Save();
        }

        public void Set<T>(string key, T value, string sharedName)
        {
            if (value == null)
                _values.Remove(key);
            else
                _values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Save();
        }

        public T Get<T>(string key, T defaultValue, string sharedName) =>
            _values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }
    }

    internal class PhoneAppInfo(AssemblyName app) : IAppInfo
    {
        public string PackageName => app.Name;
        public string Name => app.Name;
        public string VersionString => app.Version.ToString(3);
        public Version Version => app.Version;
        public string BuildString => app.Version.Revision.ToString();
        /// <summary>
        /// This throws in this stub; MAUI opens the app's settings page.
        /// </summary>
        public void ShowSettingsUI() => throw new NotImplementedException();
        /// <summary>
        /// This is always Light in this stub; MAUI reports the device's current theme.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    }

    internal class PhoneDeviceInfo : IDeviceInfo
    {
        public string Model => "Phone";
        public string Manufacturer => "Stand-in";
        public string Name => "Phone";
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    internal class PhoneGeolocation : IGeolocation
    {
        public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Phone.Location);
        /// <summary>
        /// The request's timeout and the cancellation token are ignored; MAUI honors both.
        /// </summary>
        public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Phone.Location);
        /// <summary>
        /// Foreground listening throws in this stub and LocationChanged never fires, unlike MAUI.
        /// </summary>
        public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => throw new NotImplementedException();
        public void StopListeningForeground() => throw new NotImplementedException();
        public bool IsListeningForeground => false;
        public bool IsEnabled => Phone.Location != null;
        public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
        public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
    }

    // Only web links have an app to open them (no other app is installed).
    internal class PhoneLauncher : ILauncher
    {
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(uri.Scheme is "http" or "https");
        public Task<bool> OpenAsync(Uri uri) => TryOpenAsync(uri);
        public Task<bool> OpenAsync(OpenFileRequest request) => throw new NotImplementedException();

        public Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine($"[launcher] {uri.OriginalString}");
            return Task.FromResult(true);
        }
    }

    internal class PhoneMap : IMap
    {
        public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options) => TryOpenAsync(latitude, longitude, options);
        public Task OpenAsync(Placemark placemark, MapLaunchOptions options) => throw new NotImplementedException();
        public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) => throw new NotImplementedException();

        public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            Console.WriteLine(FormattableString.Invariant($"[maps] {latitude},{longitude}"));
            return Task.FromResult(true);
        }
    }

    internal class PhoneBrowser : IBrowser
    {
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"[browser] {uri.OriginalString}");
            return Task.FromResult(true);
        }
    }

    internal class PhoneEmail : IEmail
    {
        public bool IsComposeSupported => Phone.CanSendEmail;

        public Task ComposeAsync(EmailMessage message)
        {
            if (!Phone.CanSendEmail)
                throw new FeatureNotSupportedException("No mail app on this phone.");
            Console.WriteLine($"[email] to={string.Join(",", message.To ?? new())} subject={message.Subject}");
            return Task.CompletedTask;
        }
    }

    internal class PhoneClipboard : IClipboard
    {
        private string _text;

        public bool HasText => _text != null;
        public Task<string> GetTextAsync() => Task.FromResult(_text);
        /// <summary>
        /// Handlers are dropped, so no change is ever reported; MAUI raises this event when the
        /// clipboard content changes.
        /// </summary>
        public event EventHandler<EventArgs> ClipboardContentChanged { add { } remove { } }

        public Task SetTextAsync(string text)
        {
            _text = text;
            Console.WriteLine($"[clipboard] {text}");
            return Task.CompletedTask;
        }
    }

    // The app's packaged files are in <app dir>/Raw.
    internal class PhoneFileSystem : IFileSystem
    {
        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(Phone.DataDirectory, "cache")).FullName;
        public string AppDataDirectory => Phone.DataDirectory;
        public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Raw", filename)));
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, "Raw", filename)));
    }
}
