/*
 * Kinds of attachment; explicit numbers keep each member's value fixed if members are reordered.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public enum AttachmentType
{
    Logo = 0,
    Image = 10,
    Document = 11,
    Video = 12
}
