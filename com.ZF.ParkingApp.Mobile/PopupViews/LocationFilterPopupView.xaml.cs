/*
 * Sends the hardware back button to the bound view model's discard command instead of the default
 * back action.
 */
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.PopupViewModel;

namespace com.ZF.ParkingApp.Mobile.PopupViews;

public partial class LocationFilterPopupView : BasePopupView
{
    public LocationFilterPopupView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// BindingContext must be a LocationFilterPopupViewModel, or the cast throws.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        ((LocationFilterPopupViewModel)BindingContext).DiscardCommand.Execute(null);
        // Returning true marks the press as handled.
        return true;
    }
}
