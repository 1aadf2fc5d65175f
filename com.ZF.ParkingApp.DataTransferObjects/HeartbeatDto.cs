/*
 * Pairs a parking area identifier with an integer heartbeat value.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class HeartbeatDto
{
    public Guid ParkingAreaId { get; set; }
    public int HeartBeatValue { get; set; }
}
