/*
 * Shows a parking area's attachments one at a time as images in a web view, with forward and back
 * stepping. Initialize sets the title and list and starts at the logo attachment. Next and
 * Previous move CurrentAttachmentIndex within bounds, and each move calls RenderAttachment.
 * RenderAttachment fetches the full attachment from the backend by id and sets an HTML page built
 * from it as Source. Changing the index notifies both HasMore flags so the view can update its
 * navigation controls.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Interfaces;
using com.ZF.ParkingApp.Mobile.Services;
using banditoth.MAUI.Multilanguage.Interfaces;
using System.Linq;
using System.Windows.Input;
using banditoth.MAUI.MVVM.Entities;
using Microsoft.Maui.Controls.PlatformConfiguration;
using com.ZF.ParkingApp.Mobile.Enumerations;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
    public partial class AttachmentBrowserViewModel : BaseViewModel
    {
        private readonly IParkingAppBackend _api;
        private readonly IErrorHandler _errorHandler;
        private readonly ITranslator _translator;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasMoreAttachmentsForward))]
        private List<AttachmentInfo> _attachments;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasMoreAttachmentsForward))]
        [NotifyPropertyChangedFor(nameof(HasMoreAttachmentsBackward))]
        private int _currentAttachmentIndex;

        [ObservableProperty]
        private WebViewSource _source;

        [ObservableProperty]
        private string _title;

        public AttachmentBrowserViewModel(IErrorHandler errorHandler, ITranslator translator, IParkingAppBackend api)
        {
            _errorHandler = errorHandler;
            _translator = translator;
            _api = api;
        }

        /// <summary>
        /// This is a lifted comparison, so with a null list the right side is null and the result
        /// is false; with three attachments the bound is 2, so index 1 gives true and index 2 gives
        /// false.
        /// </summary>
        public bool HasMoreAttachmentsForward => CurrentAttachmentIndex < Attachments?.Count() - 1;

        public bool HasMoreAttachmentsBackward => CurrentAttachmentIndex >= 1;

        public ICommand ExitCommand => new AsyncRelayCommand(async () => await Navigation?.PopAsync());

        public ICommand NextCommand => new AsyncRelayCommand(Next);

        public ICommand PreviousCommand => new AsyncRelayCommand(Previous);

        internal void Initialize(List<AttachmentInfo> attachments, string parkingAreaName)
        {
            Title = parkingAreaName;
            Attachments = attachments;
            // Starts on the first Logo attachment, and First throws when the list has none; the
            // field read here was already set by the Attachments assignment above.
            CurrentAttachmentIndex = attachments.IndexOf(_attachments.First(z => z.Type == AttachmentType.Logo));

            // The returned task is not awaited, so Initialize returns before the fetch ends and a
            // failure surfaces only through the error handler.
            RenderAttachment();
        }

        private async Task Next()
        {
            if (!HasMoreAttachmentsForward)
            {
                return;
            }

            CurrentAttachmentIndex++;
            await RenderAttachment();
        }

        private async Task Previous()
        {
            if (!HasMoreAttachmentsBackward)
            {
                return;
            }

            CurrentAttachmentIndex--;
            await RenderAttachment();
        }

        private async Task RenderAttachment()
        {
            try
            {
                var attachment = await _api.GetAttachmentById(_attachments[CurrentAttachmentIndex].Id);

                // The image bytes are embedded inline as a data URI built from the MIME type and
                // base64 payload, so the web view makes no further request.
                Source = new HtmlWebViewSource()
                {
                    Html =
                    $"<HTML><body><center><img src=\"data:{attachment.MimeType};base64,{attachment.FileData}\"/></center></body></HTML>"
                };
            }
            catch (Exception ex)
            {
                await _errorHandler.HandleException(ex, "Could not render attachment, exception occured.", _translator.GetTranslation("Error_AttachmentBrowserViewModel_Render"));
            }
        }
    }
}
