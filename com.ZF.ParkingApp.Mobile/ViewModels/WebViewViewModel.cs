/*
 * Shows a titled HTML page read from a file packaged with the app. If the file cannot be read, it
 * reports the error and pops the page.
 */
using System.Windows.Input;
using com.ZF.ParkingApp.Mobile.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
    public partial class WebViewViewModel : BaseViewModel
    {
        private readonly IErrorHandler _errorHandler;

        [ObservableProperty]
        private string _title;

        [ObservableProperty]
        private WebViewSource _source;

        public WebViewViewModel(
            IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// The load is started without being awaited, so Title is set at once and Source is filled
        /// in when the read finishes.
        /// </summary>
        public void InitializeFromAssetFile(string htmlFilePath, string title)
        {
            SetWebViewSourceFromBundleResource(htmlFilePath);

            Title = title;
        }

        public ICommand GoBackCommand => new AsyncRelayCommand(async () =>
        {
            // The null-conditional call plus the null-forgiving operator awaits the pop when
            // Navigation is set.
            await Navigation?.PopAsync()!;
        });

        private async Task SetWebViewSourceFromBundleResource(string filePath)
        {
            try
            {
                using Stream fileStream = await FileSystem.Current.OpenAppPackageFileAsync(filePath);
                using var reader = new StreamReader(fileStream);
                // The whole file is read into a string and served as inline HTML instead of being
                // loaded by URL.
                Source = new HtmlWebViewSource { Html = await reader.ReadToEndAsync() };
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not open webview from bundle resource, exception occured.");
                await Navigation!.PopAsync();
            }
        }
    }
}
