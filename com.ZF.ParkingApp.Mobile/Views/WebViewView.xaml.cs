/*
 * Code-behind for a BaseView subclass whose constructor builds its XAML-declared content via
 * InitializeComponent.
 */
namespace com.ZF.ParkingApp.Mobile.Views;

public partial class WebViewView : BaseView
{
	public WebViewView()
	{
		InitializeComponent();
	}
}
