/*
 * Code-behind for a ContentPage that builds its XAML layout and creates a ParkingAppMap each time
 * the page appears.
 */
using Microsoft.Maui.Controls.Maps;
using com.ZF.ParkingApp.Mobile.UserControls;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class DeveloperView : ContentPage
{
	public DeveloperView()
	{
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		var map = new ParkingAppMap();
	}
}
