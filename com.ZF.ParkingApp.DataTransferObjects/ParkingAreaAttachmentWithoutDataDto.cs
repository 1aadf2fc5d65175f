/*
 * Describes an attachment without its file contents: identifier, MIME type, original file name,
 * owning parking area if any, and attachment kind.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class ParkingAreaAttachmentWithoutDataDto
{
    public Guid Id { get; set; }
    public string? MimeType { get; set; }
    public string? OriginalFileName { get; set; }
    public Guid? ParkingAreaId { get; set; }
    public AttachmentType Type { get; set; }
}
