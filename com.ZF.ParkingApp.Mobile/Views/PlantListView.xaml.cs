/*
 * Code-behind for a page derived from BaseView; because XAML compilation is skipped, its markup is
 * parsed at runtime rather than precompiled.
 */
using com.ZF.ParkingApp.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace com.ZF.ParkingApp.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class PlantListView : BaseView
{
    public PlantListView()
    {
        InitializeComponent();
    }
}
