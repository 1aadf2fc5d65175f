using com.ZF.ParkingApp.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace com.ZF.ParkingApp.Mobile.Views;




public partial class ParkingPlaceDetailView : BaseView
{
	public ParkingPlaceDetailView()
	{
		InitializeComponent();
	}

}
