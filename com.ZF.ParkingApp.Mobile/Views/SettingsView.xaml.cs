/*
 * Builds the view by loading its XAML-declared user interface on construction.
 */
using Microsoft.Maui.Controls;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class SettingsView
{
	public SettingsView()
	{
        // Named XAML controls stay null until this call runs.
        InitializeComponent();
    }
}
