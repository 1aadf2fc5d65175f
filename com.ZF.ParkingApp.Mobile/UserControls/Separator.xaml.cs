/*
 * A BoxView set up from its XAML through InitializeComponent.
 */
namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class Separator : BoxView
{
    public Separator()
    {
        InitializeComponent();
    }
}
