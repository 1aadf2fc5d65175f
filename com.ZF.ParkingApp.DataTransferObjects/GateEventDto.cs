/*
 * Pairs a parking area identifier with a count of empty spaces.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class GateEventDto
{
    public Guid ParkingAreaId { get; set; }
    public int EmptySpaceCount { get; set; }
}
