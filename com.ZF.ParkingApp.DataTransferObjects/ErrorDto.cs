/*
 * Plain data holder for an error: an identifier, a UTC timestamp, a message and details.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class ErrorDto
{
    public Guid Identifier { get; set; }
    public DateTime TimeStampUtc { get; set; }
    public string Message { get; set; }
    public string Details { get; set; }
}
