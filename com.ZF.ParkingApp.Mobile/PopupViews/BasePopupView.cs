/*
 * Shared base page type for popups, adding nothing to PopupPage.
 */
using Mopups.Pages;

namespace com.ZF.ParkingApp.Mobile.PopupViews
{
    public class BasePopupView : PopupPage
    {
    }
}
