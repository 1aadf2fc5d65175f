/*
 * Code-behind for the parking place detail page; its constructor builds the layout.
 */
using System.Threading.Tasks;
using System.Timers;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class ParkingPlaceDetailView : BaseView
{
	public ParkingPlaceDetailView()
	{
		InitializeComponent();
	}

    private UserControls.ParkingAppMap map;
}
