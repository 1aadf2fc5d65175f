using com.ZF.ParkingApp.Mobile.Controllers;
using com.ZF.ParkingApp.Mobile.Models;
using System.Threading.Tasks;
using System.Timers;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class ParkingPlaceDetailView : BaseView
{
	public ParkingPlaceDetailView()
	{
		InitializeComponent();
	}
    //Bool for information about reserved parkingplace, for re-SetItemStates
    bool _isSelfReserved = false;
    //load backgrounddata
    protected override void OnAppearingActions()
    {
        // Declared dynamic so it can hold either a URL string or an ImageSource; any IsPaid value
        // other than "0", "1" or "2" leaves it as the empty string.
        dynamic imageSource = "";
        base.OnAppearingActions();
        SetItemStates();
        // If a parking place is selected, show it on the map.
        if (DataManager.GetInstance().SelectedParkingPlace != null)
        {
            try
            {
                // A map failure is only recorded in LastError, so the slot layout below is still
                // scheduled.
                map.AddParkingLot(DataManager.GetInstance().SelectedParkingPlace);
            }
            catch (Exception ex)
            {
                DataManager.GetInstance().LastError = ex.Message;
            }
            // Runs only when a place is selected, so the slot widths are never set otherwise.
            TimerHelperHandler(new CallBackMethodType(OrganizeParkingSlots), 3, -1);
        }
        

        previewImage.BackgroundColor = Colors.Transparent;

        if (DataManager.GetInstance().SelectedParkingPlace.IsPaid.Equals("0"))
        {
            // Only an "https" prefix counts as a URL; everything else, including "http", is loaded
            // as a file.
            if ((SettingsManager.GetInstance(null).FreeParkingImageUrl).StartsWith("https"))
            {
                //if an URL is given, else the image must be embedded
                imageSource = SettingsManager.GetInstance(null).FreeParkingImageUrl;
            }
            else
            {
                imageSource = ImageSource.FromFile(SettingsManager.GetInstance(null).FreeParkingImageUrl);
            }
        }
        else if (DataManager.GetInstance().SelectedParkingPlace.IsPaid.Equals("1"))
        {

            if ((SettingsManager.GetInstance(null).PaidParkingForPaymentImageUrl).StartsWith("https"))
            {
                //if an URL is given, else the image must be embedded
                imageSource = SettingsManager.GetInstance(null).PaidParkingForPaymentImageUrl;
            }
            else
            {
                imageSource = ImageSource.FromFile(SettingsManager.GetInstance(null).PaidParkingForPaymentImageUrl);
            }
        }
        else if (DataManager.GetInstance().SelectedParkingPlace.IsPaid.Equals("2"))
        {

            if ((SettingsManager.GetInstance(null).PaidParkingAlreadyPaidImageUrl).StartsWith("https"))
            {
                //if an URL is given, else the image must be embedded
                imageSource = SettingsManager.GetInstance(null).PaidParkingAlreadyPaidImageUrl;
            }
            else
            {
                imageSource = ImageSource.FromFile(SettingsManager.GetInstance(null).PaidParkingAlreadyPaidImageUrl);
            }
        }

        previewImage.Source = imageSource;
    }

    //simple if for switching view, different action based on controllingsystem

    private void SetItemStates()
    {
        // The flag is compared as the text "True", not as a bool.
        if (DataManager.GetInstance().SelectedParkingPlace.ControllingSystemObject.isParkingEnabled.Equals("True"))
        {
            stackControlling.IsVisible = true;
            buttonOccupy.IsEnabled = false;
            buttonOccupy.IsVisible = false;
            buttonParkingTicket.IsEnabled = false;
            buttonParkingTicket.IsVisible = false;
            // Not awaited, so the lines below run before the work order arrives; _isSelfReserved
            // set by that load is only read on a later SetItemStates run.
            GetWorkOrderFromControllingSystem();
        }
        else
        {
            stackControlling.IsVisible = false;
            buttonOccupy.IsVisible = true;
            // Appends the place name to the button text set in the XAML.
            buttonOccupy.Text = buttonOccupy.Text + DataManager.GetInstance().SelectedParkingPlace.name;
            buttonParkingTicket.IsVisible = true;
            buttonParkingTicket.Text = buttonParkingTicket.Text + " " +  DataManager.GetInstance().SelectedParkingPlace.name;
            // For controlling system 4 both buttons stay disabled, and the status decides which
            // extra action is shown; with a null status both stay visible but disabled.
            if (DataManager.GetInstance().SelectedParkingPlace.ControllingSystemObject.id == 4)
            {
                    buttonOccupy.IsEnabled = false;
                    buttonParkingTicket.IsEnabled = false;
                    if (DataManager.GetInstance().SelectedParkingPlace.ZF_Status == null)
                    {

                    }
                    else if (DataManager.GetInstance().SelectedParkingPlace.ZF_Status.Equals("Reserved"))
                    {
                        buttonOccupy.IsVisible = false;
                        buttonParkingTicket.IsVisible = false;
                        stackControlling.IsVisible = true;
                        buttonOccupy.IsEnabled = false;
                        buttonParkingTicket.IsEnabled = false;
                        // Not awaited either, so the _isSelfReserved check just below sees the
                        // value left by an earlier load, not this one.
                        GetWorkOrderFromControllingSystem();
                        if (_isSelfReserved == true)
                        {
                            // Refresh is offered only when the reservation's work order belongs to
                            // the logged-in user.
                            buttonRefresh.IsVisible = true;
                            buttonRefresh.IsEnabled = true;
                            buttonRefresh.Text = buttonRefresh.Text + DataManager.GetInstance().SelectedParkingPlace.name;
                        }
                    }
                    else if (DataManager.GetInstance().SelectedParkingPlace.ZF_Status.Equals("Occupied"))
                    {
                        buttonRelease.IsVisible = true;
                        buttonRelease.IsEnabled = true;
                    }
            }
            else
            {
                    buttonOccupy.IsEnabled = true;
                    buttonParkingTicket.IsEnabled = true;
            }

        }
    }

    //set the width of the parking slots in the grid
    public void OrganizeParkingSlots()
    {
        try
        {
            // Every slot gets the same fixed width request of 1200.
            Slot1.WidthRequest = 1200;
            Slot2.WidthRequest = 1200;
            Slot3.WidthRequest = 1200;
            Slot4.WidthRequest = 1200;
            Slot5.WidthRequest = 1200;
            Slot6.WidthRequest = 1200;
            Slot7.WidthRequest = 1200;
            Slot8.WidthRequest = 1200;
            Slot9.WidthRequest = 1200;
            Slot10.WidthRequest = 1200;
            Slot11.WidthRequest = 1200;
            Slot12.WidthRequest = 1200;
            Slot13.WidthRequest = 1200;
            Slot14.WidthRequest = 1200;
            Slot15.WidthRequest = 1200;
            Slot16.WidthRequest = 1200;
            Slot17.WidthRequest = 1200;
            Slot18.WidthRequest = 1200;
            Slot19.WidthRequest = 1200;
            Slot20.WidthRequest = 1200;
            Slot21.WidthRequest = 1200;
            Slot22.WidthRequest = 1200;
            Slot23.WidthRequest = 1200;
            Slot24.WidthRequest = 1200;
        }
        catch (Exception ex)
        {
            DataManager.GetInstance().LastError = $"An error occurred: {ex.Message}";
        }
    }


    private async Task GetWorkOrderFromControllingSystem()
    {
        // Resets the colours first, so a missing or failed load leaves the grid white.
        stackControlling.BackgroundColor = Colors.Transparent;
        grid.BackgroundColor = Colors.White;
        try
        {
            // A work order is fetched only when the place has an OrderID, and it is looked up by
            // the place name.
            if (DataManager.GetInstance().SelectedParkingPlace.OrderID != null)
            {
                DataManager.GetInstance().CurrentWorkOrderObject = await CommunicationManager.GetInstance().GetWorkorderObjectFromControllingSystemByName(DataManager.GetInstance().SelectedParkingPlace.name, DataManager.GetInstance().SelectedParkingPlace.ControllingSystemObject);
                if (DataManager.GetInstance().CurrentWorkOrderObject != null)
                {
                    lengthEntry.Text = DataManager.GetInstance().CurrentWorkOrderObject.Length.ToString();
                    widthEntry.Text = DataManager.GetInstance().CurrentWorkOrderObject.Width.ToString();
                    heightEntry.Text = DataManager.GetInstance().CurrentWorkOrderObject.Height.ToString();
                    weightEntry.Text = DataManager.GetInstance().CurrentWorkOrderObject.Weight.ToString();
                    // This colour marks that a work order was found for the place.
                    grid.BackgroundColor = Color.FromRgb(254, 123, 98);
                    var userId = await LoginHandler.GetLoggedInUserIdAsync();
                    // A null UserID throws here, and the catch then resets the grid to white.
                    if (DataManager.GetInstance().CurrentWorkOrderObject.UserID.Equals(userId))
                    {
                        _isSelfReserved = true;
                    }
                }
                else
                {
                    grid.BackgroundColor = Colors.White;
                }
            }
        }
        catch (Exception ex)
        {
            grid.BackgroundColor = Colors.White;
            DataManager.GetInstance().LastError = ex.Message;
        }
    }
}
