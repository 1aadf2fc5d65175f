/*
 * Code-behind for a page derived from BaseView; its constructor builds the UI from its XAML
 * markup.
 */
using com.ZF.ParkingApp.Mobile.ViewModels;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class ProfileView : BaseView
{
	public ProfileView()
	{
		InitializeComponent();
    }
}
