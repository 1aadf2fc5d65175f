/*
 * Code-behind for a view whose constructor only builds the layout from its XAML markup.
 */
namespace com.ZF.ParkingApp.Mobile.Views;

    public partial class ParkingPlaceListView : BaseView
    {
        public ParkingPlaceListView()
        {
            InitializeComponent();
        }
    }
