namespace com.ZF.ParkingApp.Mobile.Entities
{
    /// <summary>The server's answer to the version check.</summary>
    public class VersionInfo
    {
        public AppStatus Status { get; set; }
        public string? Message { get; set; }
        public string? LatestVersion { get; set; }
    }
}
