// Stand-in for the phone's launcher: starts the app's MainApplication and MainLauncher activity, then runs the commands typed on stdin
// (screen, tap TEXT, tap map, back, answer TEXT, cancel, sleep, resume, wait N, quit) and prints the screen as text.
// Options: --pref KEY=VALUE (repeatable), --location LAT,LON, --data DIR, --no-email (no mail app: Email.ComposeAsync fails).
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Android;
using Android.App;
using Android.OS;
using Mopups.Pages;
using Mopups.Services;
using Pin = Microsoft.Maui.Controls.Maps.Pin;
using MapView = Microsoft.Maui.Controls.Maps.Map;

var prefs = new List<string>();
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--pref": prefs.Add(args[++i]); break;
        case "--no-email": Phone.CanSendEmail = false; break;
        case "--data": Phone.DataDirectory = Path.GetFullPath(args[++i]); break;
        case "--location":
            var fix = args[++i].Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            Phone.Location = new Location(fix[0], fix[1]);
            break;
        default: throw new ArgumentException("Unknown option " + args[i]);
    }
}
foreach (var pref in prefs)
    Phone.Preferences.Set(pref[..pref.IndexOf('=')], pref[(pref.IndexOf('=') + 1)..], null);

DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
var looper = Looper.MainLooper;
var clock = Stopwatch.StartNew();

// The app: the assembly naming Android with a MauiApplication marked [Application] and a MainLauncher activity.
var types = Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
    .Select(Assembly.LoadFrom)
    .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Android"))
    .SelectMany(a => a.GetTypes()).ToList();
var applicationType = types.Single(t => t.IsSubclassOf(typeof(MauiApplication)) && t.IsDefined(typeof(ApplicationAttribute)));
var activityType = types.Single(t => t.IsSubclassOf(typeof(MauiAppCompatActivity)) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

var application = (MauiApplication)Activator.CreateInstance(applicationType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
application.OnCreate();
var activity = (MauiAppCompatActivity)Activator.CreateInstance(activityType);
activity.OnCreate();
Console.WriteLine($"started {applicationType.Name}, {activityType.Name}");
Settle();

object lastTapped = null;
int taps = 0;
string line;
while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
{
    if (line == "")
        continue;
    var (command, argument) = line.Contains(' ') ? (line[..line.IndexOf(' ')], line[(line.IndexOf(' ') + 1)..].Trim()) : (line, "");
    var tapped = lastTapped;
    lastTapped = null;
    Looper.Run(() =>
    {
        switch (command)
        {
            case "screen": PrintScreen(); break;
            case "tap": Tap(argument, tapped); break;
            case "back": Back(); break;
            case "answer": Console.WriteLine(Phone.Answer(argument) ? $"answered {argument}" : Phone.OpenDialog == null ? "no dialog open" : $"no button \"{argument}\" on the dialog"); break;
            case "cancel": Console.WriteLine(Phone.Answer(null) ? "cancelled the dialog" : "no dialog open"); break;
            case "sleep": Console.WriteLine(activity.IsStopped ? "app already in the background" : "app goes to sleep"); activity.OnStop(); break;
            case "resume": Console.WriteLine(activity.IsStopped ? "app resumes" : "app already in the foreground"); activity.OnRestart(); break;
            case "wait": Wait(double.Parse(argument, CultureInfo.InvariantCulture)); break;
            default: Console.WriteLine($"unknown command: {line}"); break;
        }
    });
    Settle();
}
if (!args.Contains("--data"))
    Directory.Delete(Phone.DataDirectory, true); // a phone of its own for this run only
Environment.Exit(0);

// Runs the UI thread until nothing is queued, no HTTP request is in flight and 150 ms passed quietly (at most 10 s).
void Settle()
{
    var quietSince = clock.Elapsed;
    var deadline = clock.Elapsed + TimeSpan.FromSeconds(10);
    while (clock.Elapsed < deadline)
    {
        foreach (var popup in MopupService.Instance.PopupStack)
            activity.AttachHandlers(popup);
        if (looper.RunOne(TimeSpan.FromMilliseconds(20)) || HttpWatch.InFlight > 0)
            quietSince = clock.Elapsed;
        else if (clock.Elapsed - quietSince >= TimeSpan.FromMilliseconds(150))
            return;
    }
}

// Real time passes (at most 3 s), then the timers' clock moves N seconds, firing the due timers in order.
void Wait(double seconds)
{
    var end = clock.Elapsed + TimeSpan.FromSeconds(Math.Min(seconds, 3));
    while (clock.Elapsed < end)
        looper.RunOne(end - clock.Elapsed);
    Settle();
    var until = looper.Now + TimeSpan.FromSeconds(seconds);
    while (looper.FireNextTimer(until))
        Settle();
    Console.WriteLine($"waited {seconds.ToString(CultureInfo.InvariantCulture)} s");
}

Page TopPage(Page page) => page is IPageContainer<Page> container && container.CurrentPage != null ? TopPage(container.CurrentPage) : page;

PopupPage TopPopup() => MopupService.Instance.PopupStack.LastOrDefault();

void PrintScreen()
{
    var page = TopPage(activity.Window.Page);
    Console.WriteLine($"[page] {page.GetType().Name} \"{page.Title}\"");
    foreach (var (_, text) in Visible(page).Where(e => e.Text != null))
        Console.WriteLine(text);
    if (TopPopup() is PopupPage popup)
    {
        Console.WriteLine($"[popup] {popup.GetType().Name}");
        foreach (var (_, text) in Visible(popup).Where(e => e.Text != null))
            Console.WriteLine(text);
    }
    if (Phone.OpenDialog != null)
        Console.WriteLine(Phone.OpenDialog.Line);
}

// The visible elements showing text, in tree order (maps with a null text, then their pins).
List<(object Element, string Text)> Visible(Element element, List<(object, string)> found = null)
{
    found ??= new();
    if (element is VisualElement { IsVisible: false })
        return found;
    var text = element switch
    {
        Label label => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text,
        Button button => button.Text,
        WebView { Source: HtmlWebViewSource html } => WebText(html.Html),
        WebView { Source: UrlWebViewSource url } => url.Url,
        Image { Source: FileImageSource file } => $"[img {file.File}]",
        Image { Source: StreamImageSource } => "[img stream]",
        _ => null,
    };
    // Icon font glyphs (private use characters) show as [icon F293].
    if (!string.IsNullOrWhiteSpace(text))
        found.Add((element, Regex.Replace(Regex.Replace(text.Trim(), @"\s*\n\s*", " "), @"\p{Co}|[\uDB80-\uDBFF][\uDC00-\uDFFF]", m => $"[icon {char.ConvertToUtf32(m.Value, 0):X4}]")));
    if (element is MapView map)
    {
        found.Add((map, null));
        foreach (var pin in map.Pins)
            found.Add((pin, $"[pin] {pin.Label} ({(pin.GetType().GetProperty("ImageSource")?.GetValue(pin) as FileImageSource)?.File})"));
    }
    foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
        Visible(child, found);
    return found;
}

string WebText(string html)
{
    var text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html ?? "", @"<(head|script|style)\b.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]*>", " "));
    text = Regex.Replace(text, @"\s+", " ").Trim();
    return text.Length > 0 ? text : $"[web] {html?[..Math.Min(60, html.Length)]}";
}

// A finger on the element showing the text: the popup's when one is open, else the page's.
void Tap(string text, object previous)
{
    if (Phone.OpenDialog != null)
    {
        Console.WriteLine("a dialog is open: answer or cancel it");
        return;
    }
    var elements = Visible(TopPopup() ?? TopPage(activity.Window.Page));
    if (text == "map" && elements.FirstOrDefault(e => e.Element is MapView).Element is MapView map)
    {
        Console.WriteLine("tapped the map");
        looper.Dispatch(() => map.SendMapClicked(new Location(0, 0)));
        return;
    }
    var target = elements.FirstOrDefault(e => e.Text == text);
    if (target.Element == null)
        target = elements.FirstOrDefault(e => e.Text != null && e.Text.Contains(text));
    if (target.Element is Pin pin)
    {
        Console.WriteLine($"tapped {target.Text}");
        looper.Dispatch(() => pin.SendMarkerClick());
        return;
    }
    // The nearest tap target above the element, else one beside it (a checkbox or toggle in the same row).
    var tappable = Ancestors(target.Element as Element).FirstOrDefault(Tappable)
        ?? (target.Element as Element)?.Parent?.GetVisualTreeDescendants().OfType<Element>().FirstOrDefault(e => Tappable(e) && !Ancestors(e).Any(a => a is VisualElement { IsVisible: false }));
    if (tappable == null)
    {
        Console.WriteLine(target.Element == null ? $"nothing shows \"{text}\"" : $"nothing reacts to a tap on \"{target.Text}\"");
        return;
    }
    if (Ancestors(tappable).Any(e => e is VisualElement { IsEnabled: false }))
    {
        Console.WriteLine($"\"{target.Text}\" is not enabled");
        return;
    }
    if (tappable is Button button)
    {
        Console.WriteLine($"tapped button \"{target.Text}\"");
        looper.Dispatch(button.SendClicked);
        return;
    }
    // A double tap recognizer fires on the second tap of the same element in a row.
    var recognizer = ((View)tappable).GestureRecognizers.OfType<TapGestureRecognizer>().First();
    taps = previous == recognizer ? taps + 1 : 1;
    lastTapped = recognizer;
    Console.WriteLine($"tapped \"{target.Text}\"" + (tappable == target.Element ? "" : $" ({tappable.GetType().Name})") + (taps < recognizer.NumberOfTapsRequired ? $" (tap {taps} of {recognizer.NumberOfTapsRequired})" : ""));
    if (taps == recognizer.NumberOfTapsRequired)
    {
        lastTapped = null;
        looper.Dispatch(() => typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(recognizer, new object[] { tappable, null }));
    }
}

IEnumerable<Element> Ancestors(Element element)
{
    for (; element != null; element = element.Parent)
        yield return element;
}

bool Tappable(Element element) => element is Button || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

// The Android back button: the dialog, else the popup, else the page; unhandled, the app goes to the background.
void Back()
{
    if (Phone.OpenDialog != null)
    {
        Phone.Answer(null);
        Console.WriteLine("back: cancelled the dialog");
    }
    else if (TopPopup() is PopupPage popup)
    {
        var handled = popup.SendBackButtonPressed();
        Console.WriteLine(handled ? $"back: handled by {popup.GetType().Name}" : $"back: closed {popup.GetType().Name}");
        if (!handled)
            MopupService.Instance.RemovePageAsync(popup);
    }
    else if (activity.OnBackPressed())
        Console.WriteLine("back: handled by the app");
    else
    {
        Console.WriteLine("back: the app went to the background");
        activity.OnStop();
    }
}

// Counts the HTTP requests in flight.
class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
{
    public static int InFlight;

    public void OnNext(DiagnosticListener listener)
    {
        if (listener.Name == "HttpHandlerDiagnosticListener")
            listener.Subscribe(this);
    }

    public void OnNext(KeyValuePair<string, object> e)
    {
        if (e.Key == "System.Net.Http.HttpRequestOut.Start")
            Interlocked.Increment(ref InFlight);
        else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
            Interlocked.Decrement(ref InFlight);
    }

    public void OnCompleted() { }
    public void OnError(Exception error) { }
}
