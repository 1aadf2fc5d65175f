/*
 * Holds one hour's figures: the highest utilization ratio and the highest free-space count.
 */
namespace com.ZF.ParkingApp.DataTransferObjects
{
    public class ParkingAreaStatisticDto
    {
        public int Hour { get; set; }
        public double MaxUtilizationRatio { get; set; }
        public int MaxFreeSpaceCount { get; set; }
    
    }
}
