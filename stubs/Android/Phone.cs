// Stand-in for the phone itself: its storage, GPS fix and mail app (set by the launcher before start) and the dialogs on its screen.
using System.Reflection;
using Android.OS;
using Microsoft.Maui.Controls.Internals;

namespace Android
{
    public static class Phone
    {
        private static readonly List<Dialog> _dialogs = new();
        private static IPreferences _preferences;
        private static string _dataDirectory;

        // Where the device keeps the app's storage (preferences).
        public static string DataDirectory
        {
            get => _dataDirectory ??= Directory.CreateTempSubdirectory("phone").FullName;
            set => _dataDirectory = value;
        }

        // The GPS fix; null: none.
        public static Location Location { get; set; }

        // false: no mail app, Email.ComposeAsync throws FeatureNotSupportedException.
        public static bool CanSendEmail { get; set; } = true;

        public static IPreferences Preferences => _preferences ??= new FilePreferences(Path.Combine(DataDirectory, "preferences.json"));

        // The dialog on screen (the first of the queue), or null.
        public static Dialog OpenDialog => _dialogs.FirstOrDefault();

        // Sets Essentials' Default/Current to this phone's services.
        internal static void InstallServices(Assembly app)
        {
            Set(typeof(Microsoft.Maui.Storage.Preferences), Preferences);
            Set(typeof(AppInfo), new PhoneAppInfo(app.GetName()));
            Set(typeof(DeviceInfo), new PhoneDeviceInfo());
            Set(typeof(Geolocation), new PhoneGeolocation());
            Set(typeof(Launcher), new PhoneLauncher());
            Set(typeof(Microsoft.Maui.ApplicationModel.Map), new PhoneMap());
            Set(typeof(Browser), new PhoneBrowser());
            Set(typeof(Email), new PhoneEmail());
            Set(typeof(Clipboard), new PhoneClipboard());
            Set(typeof(FileSystem), new PhoneFileSystem());
        }

        private static void Set(Type essential, object service) =>
            essential.GetMethods(BindingFlags.Static | BindingFlags.NonPublic).First(m => m.Name is "SetDefault" or "SetCurrent").Invoke(null, new[] { service });

        internal static Task<bool> Show(AlertArguments a) =>
            Show($"[alert] {a.Title} | {a.Message}", new[] { a.Accept, a.Cancel }, text => a.SetResult(text != null && text == a.Accept), a.Result.Task);

        internal static Task<string> Show(ActionSheetArguments a) =>
            Show($"[sheet] {a.Title}", a.Buttons.Append(a.Destruction).Append(a.Cancel).ToArray(), a.SetResult, a.Result.Task);

        internal static Task<string> Show(PromptArguments a) =>
            Show($"[prompt] {a.Title} | {a.Message} | {a.InitialValue}", null, a.SetResult, a.Result.Task);

        private static Task<T> Show<T>(string line, string[] buttons, Action<string> complete, Task<T> result)
        {
            buttons = buttons?.Where(b => b != null).ToArray();
            line = buttons == null ? line : string.Join(" | ", buttons.Prepend(line));
            _dialogs.Add(new Dialog(line.ReplaceLineEndings(" "), buttons, complete));
            ShowNext();
            return result;
        }

        // Answers the open dialog: a button (alert), an option (sheet) or the typed text (prompt); null cancels. False: no dialog or no such button.
        public static bool Answer(string text)
        {
            var dialog = OpenDialog;
            if (dialog == null || (text != null && dialog.Buttons != null && !dialog.Buttons.Contains(text)))
                return false;
            _dialogs.RemoveAt(0);
            Looper.MainLooper.Dispatch(() =>
            {
                dialog.Complete(text);
                ShowNext();
            });
            return true;
        }

        private static void ShowNext()
        {
            if (OpenDialog is Dialog { Shown: false } dialog)
            {
                dialog.Shown = true;
                Console.WriteLine(dialog.Line);
            }
        }
    }

    // An alert, action sheet or prompt; Buttons null: it takes any text (prompt).
    public record Dialog(string Line, string[] Buttons, Action<string> Complete)
    {
        internal bool Shown { get; set; }
    }
}
