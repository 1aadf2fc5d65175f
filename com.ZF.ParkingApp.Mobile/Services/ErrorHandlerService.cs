using com.ZF.ParkingApp.Mobile.Interfaces;

namespace com.ZF.ParkingApp.Mobile.Services
{
    /// <summary>
    /// ErrorHandler. Purpose: Handling exceptions in a controlled way guaranting recurring UI and Analytics responses
    /// </summary>
    public class ErrorHandlerService : com.ZF.ParkingApp.Mobile.Interfaces.IErrorHandler
    {
        private readonly com.ZF.ParkingApp.Mobile.Interfaces.IAnalytics _analytics;

        private readonly com.ZF.ParkingApp.Mobile.Interfaces.IPopups _popups;

        private readonly banditoth.MAUI.Multilanguage.Interfaces.ITranslator _translator;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="analytics">App center analytics for logging of info/errors</param>
        /// <param name="popups">popup service for popup viewmodels</param>
        /// <param name="translator">translator</param>
        public ErrorHandlerService(IAnalytics analytics, IPopups popups, banditoth.MAUI.Multilanguage.Interfaces.ITranslator translator)
        {
            _analytics = analytics;
            _popups = popups;
            _translator = translator;
        }

        /// <summary>
        /// handle errors
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="message"></param>
        /// <param name="uiMessage"></param>
        /// <returns></returns>
        public async ValueTask HandleException(Exception ex, string message, string? uiMessage = null)
        {
            _analytics.TrackError(ex);

            var toDisplay = uiMessage ?? _translator.GetTranslation("ErrorPopup_GeneralContent");

            if (toDisplay is not null)
            {
                await _popups.DisplayAlert(
                    _translator.GetTranslation("ErrorPopup_Title"),
                    toDisplay,
                        _translator.GetTranslation("ErrorPopup_ConfirmButton")
                    );
            }
        }
    }
}
