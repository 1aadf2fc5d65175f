// Stand-in for the Mopups package (not served here): only what the app calls.
using Mopups.Pages;

namespace Mopups.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}

namespace Mopups.Services
{
    // The open popups, top last; the platform shows the top one over the current page.
    public class MopupService
    {
        public static MopupService Instance { get; } = new MopupService();

        private readonly List<PopupPage> _stack = new();

        public IReadOnlyList<PopupPage> PopupStack => _stack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            // Parented to the app window so resources and bindings resolve (Appearing only fires below a window).
            page.Parent = (Element)Application.Current?.Windows.FirstOrDefault() ?? Application.Current;
            _stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            page.SendDisappearing();
            _stack.Remove(page);
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
