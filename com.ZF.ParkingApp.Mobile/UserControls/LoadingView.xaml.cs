/*
 * Code-behind for a loading view that only loads its XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using banditoth.MAUI.Multilanguage;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class LoadingView : ContentView
{
    public LoadingView()
    {
        InitializeComponent();
    }
}
