/*
 * Reports an app status with an optional message and latest version; UP_TO_DATE is zero, so it is
 * the default status.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;
public class VersionDto
{
    public AppStatus Status { get; set; }
    public string? Message { get; set; }
    public string? LatestVersion { get; set; }
}
public enum AppStatus
{
    UP_TO_DATE = 0,
    UNDER_MAINTENANCE = 1,

    WARNING_INFO = 2,

    /// <summary>
    /// Values from ten upward form a separate group of update-related states.
    /// </summary>
    UPDATE_INFO = 10,
    UPDATE_REQUIRED = 11,
    BLOCKED = 12,
}
