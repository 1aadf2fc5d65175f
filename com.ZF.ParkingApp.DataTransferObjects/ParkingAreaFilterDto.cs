/*
 * Optional search criteria, where a null member leaves that criterion unset.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class ParkingAreaFilterDto
{
    public string? SearchText { get; set; }
    public bool? HasElectricVehicleCharger { get; set; }
    public bool? HasGuestParkingSpot { get; set; }
}
