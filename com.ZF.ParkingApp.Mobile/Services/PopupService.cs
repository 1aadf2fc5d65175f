/*
 * Shows dialogs on the current main page and the location filter as a Mopups popup, returning the
 * user's answer through a task. Action sheets map the chosen caption back to its item. The filter
 * popup is pushed, polled until its view model's callback hands back a result, then removed.
 */
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Interfaces;
using com.ZF.ParkingApp.Mobile.PopupViewModel;
using com.ZF.ParkingApp.Mobile.PopupViews;
using Mopups.Services;

namespace com.ZF.ParkingApp.Mobile.Services
{
    public class PopupService : IPopups
    {
        public async Task<ActionSheetItem?> DisplayActionSheet(string title, string cancelButton, string content, params ActionSheetItem[] actions)
        {
            // Only captions are shown, so the tapped caption must be matched back to its item;
            // tapping cancel returns the cancel caption, which matches no item unless an action
            // shares that text, giving null.
            string? selection = await Application.Current.MainPage?.DisplayActionSheet(title, cancelButton, null, actions.Select(z => z.Caption).ToArray());

            if (string.IsNullOrWhiteSpace(selection))
            {
                return null;
            }

            // With duplicate captions the first matching item wins.
            return actions.FirstOrDefault(z => z.Caption == selection);
        }

        public Task DisplayAlert(string title, string content, string confirmButton)
        {
            return Application.Current.MainPage?.DisplayAlert(title, content, confirmButton);
        }

        public Task<bool> DisplayConfirm(string title, string content, string yesButton, string noButton)
        {
            return Application.Current.MainPage?.DisplayAlert(title, content, yesButton, noButton);
        }

        public async Task<FilterPopupResult?> DisplayFilterPopup(string[] allLocations, string[] actualSelectedLocations, bool actualShowLiveDataOnly)
        {
            FilterPopupResult? result = null;

            var viewModel = new LocationFilterPopupViewModel();

            // The callback stores the popup's outcome in result, which the loop below waits for.
            viewModel.Initialize(allLocations, actualSelectedLocations, actualShowLiveDataOnly, (callbackResult) =>
            {
                result = callbackResult;
            });

            var popupView = new LocationFilterPopupView()
            {
                BindingContext = viewModel
            };

            await MopupService.Instance.PushAsync(popupView);

            // Checks every 200 ms; the loop ends only once the callback supplies a non-null
            // result, so a popup closed any other way leaves this task waiting.
            while (result == null)
            {
                await Task.Delay(200);
            }

            // Removes this specific popup rather than popping whichever is on top.
            await MopupService.Instance.RemovePageAsync(popupView);

            return result;
        }


        public Task<string?> DisplayPrompt(string title, string content, string placeholder, string existingValue)
        {
            // Button texts are fixed to OK and Cancel; the result is null when the prompt is
            // cancelled.
            return Application.Current.MainPage?.DisplayPromptAsync(title, content, "OK", "Cancel", placeholder, initialValue: existingValue);
        }
    }
}
