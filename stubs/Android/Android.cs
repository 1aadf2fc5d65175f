// Stand-in for Android (Android.App, Android.Content.PM, Android.Runtime) and MAUI's Android layer: only what the app calls, on a phone with no screen.
using Android;
using Android.OS;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}

namespace Microsoft.Maui
{
    // The process start: builds the MauiApp on the UI thread with the phone's services in place.
    public abstract class MauiApplication : IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership)
        {
        }

        public IServiceProvider Services { get; private set; }
        public IApplication Application { get; private set; }

        protected abstract MauiApp CreateMauiApp();

        public virtual void OnCreate()
        {
            Looper.MainLooper.Prepare();
            Phone.InstallServices(GetType().Assembly);
            IPlatformApplication.Current = this;
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
        }
    }

    // Opens the app's window: the window gets its handler first, then every page and view (also those added later).
    public class MauiAppCompatActivity
    {
        public Window Window { get; private set; }
        public IMauiContext MauiContext { get; private set; }

        public virtual void OnCreate()
        {
            var platform = IPlatformApplication.Current;
            MauiContext = new MauiContext(new PhoneServices(platform.Services));
            Window = (Window)platform.Application.CreateWindow(new ActivationState(MauiContext));
            var windowHandler = new PhoneWindowHandler();
            windowHandler.SetMauiContext(MauiContext);
            Window.Handler = windowHandler;
            ((Application)platform.Application).DescendantAdded += (_, e) => AttachHandlers(e.Element);
            AttachHandlers(Window);
            ((IWindow)Window).Created();
            ((IWindow)Window).Activated();
        }

        // Gives the element and everything under it a handler, when it has none.
        public void AttachHandlers(Element element)
        {
            if (element is IView view && view.Handler == null)
            {
                var handler = new PhoneViewHandler();
                handler.SetMauiContext(MauiContext);
                view.Handler = handler;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                AttachHandlers(child);
        }

        // True when the app handled it (a page popped); else Android would put the app in the background.
        public virtual bool OnBackPressed() => ((IWindow)Window).BackButtonClicked();

        // In the background (stopped) until OnRestart.
        public bool IsStopped { get; private set; }

        public virtual void OnStop()
        {
            if (IsStopped)
                return;
            IsStopped = true;
            ((IWindow)Window).Deactivated();
            ((IWindow)Window).Stopped();
        }

        public virtual void OnRestart()
        {
            if (!IsStopped)
                return;
            IsStopped = false;
            ((IWindow)Window).Resumed();
            ((IWindow)Window).Activated();
        }
    }

    internal class PhoneWindowHandler : ElementHandler<IWindow, object>, IWindowHandler
    {
        public PhoneWindowHandler() : base(new PropertyMapper<IWindow>(), new CommandMapper<IWindow>())
        {
        }

        protected override object CreatePlatformElement() => new object();
    }

    // A page or view with a platform view: navigation finishes when the UI thread gets to it.
    internal class PhoneViewHandler : ViewHandler<IView, object>
    {
        private static readonly CommandMapper<IView, IViewHandler> Commands = new()
        {
            ["RequestNavigation"] = (_, view, request) =>
                Looper.MainLooper.Dispatch(() => ((IStackNavigation)view).NavigationFinished(((NavigationRequest)request).NavigationStack)),
        };

        public PhoneViewHandler() : base(new PropertyMapper<IView>(), Commands)
        {
        }

        protected override object CreatePlatformView() => new object();
    }

    // The app's services plus the phone's dialogs, which MAUI asks for by key.
    internal class PhoneServices(IServiceProvider services) : IKeyedServiceProvider
    {
        public object GetService(Type serviceType) => services.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
        {
            "Microsoft.Maui.Controls.DisplayAlert" => new Func<Page, AlertArguments, Task<bool>>((_, a) => Phone.Show(a)),
            "Microsoft.Maui.Controls.DisplayActionSheet" => new Func<Page, ActionSheetArguments, Task<string>>((_, a) => Phone.Show(a)),
            "Microsoft.Maui.Controls.DisplayPrompt" => new Func<Page, PromptArguments, Task<string>>((_, a) => Phone.Show(a)),
            _ => (services as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
        };

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} keyed {serviceKey}.");
    }
}
