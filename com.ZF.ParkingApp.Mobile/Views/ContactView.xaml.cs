/*
 * Code-behind for a XAML page derived from BaseView; the constructor builds its layout.
 */
namespace com.ZF.ParkingApp.Mobile.Views;

public partial class ContactView : BaseView
{
    public ContactView()
    {
        InitializeComponent();
    }
}
