/*
 * XAML page code-behind extending BaseView; its constructor only loads the markup-defined
 * interface.
 */
using com.ZF.ParkingApp.Mobile.ViewModels;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class ParkingPlaceMapView : BaseView
{
    public ParkingPlaceMapView()
    {
        InitializeComponent();
    }
}
