/*
 * Holds one attachment's identifier, its file data as a string, and an optional MIME type and
 * original file name.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class ParkingAreaAttachmentDto
{
    public Guid Id { get; set; }
    public string? FileData { get; set; }
    public string? MimeType { get; set; }
    public string? OriginalFileName { get; set; }
}
