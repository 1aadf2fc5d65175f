/*
 * A content view whose constructor only loads its XAML-defined layout.
 */
using com.ZF.ParkingApp.Mobile.Entities;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class PlantListElement : ContentView
{
    public PlantListElement()
    {
        InitializeComponent();
    }
}
