namespace com.ZF.ParkingApp.Mobile
{
    public partial class Resource
    {

    }
}
