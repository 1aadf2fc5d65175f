/*
 * Describes a parking area for transfer: names and plant links, address and coordinates, spot
 * counts by category, and references to attachments and points of interest. A small companion type
 * carries each attachment's identifier and kind.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class ParkingAreaDto
{
    public Guid Id { get; set; }
    public string DisplayName { get; set; }
    /// <summary>
    /// A single plant string and a plant collection both exist, and nothing here derives one from
    /// the other.
    /// </summary>
    public string Plant { get; set; }
    public IEnumerable<PlantDto> Plants { get; set; }
    public string? CountryCode { get; set; }
    public string? City { get; set; }
    public string? StreetAndNumber { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }

    public int TotalCapacity { get; set; }
    /// <summary>
    /// Nullable counts let a category stay unset, which is distinct from a count of zero.
    /// </summary>
    public int? ElectricVehicleChargerCount { get; set; }
    public int? GuestParkingSpotCount { get; set; }
    public int? ManagerParkingSpotCount { get; set; }
    public int? EmployeeParkingSpotCount { get; set; }
    public int EmptySpots { get; set; }

    /// <summary>
    /// Holds identifier and kind pairs only, not attachment contents.
    /// </summary>
    public IEnumerable<AttachmentInfoDto>? AttachmentIds { get; set; }
    public IEnumerable<PoiDto>? Pois { get; set; }
}

public class AttachmentInfoDto
{
    public Guid Id { get; set; }
    public AttachmentType Type { get; set; }
}
