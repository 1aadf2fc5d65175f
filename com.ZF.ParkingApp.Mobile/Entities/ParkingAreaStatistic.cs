/*
 * Per-hour record of peak utilization ratio and peak free-space count.
 */
namespace com.ZF.ParkingApp.Mobile.Entities
{
    public class ParkingAreaStatistic
    {
        public int Hour { get; set; }
        public double MaxUtilizationRatio { get; set; }
        public int MaxFreeSpaceCount { get; set; }
    }
}
