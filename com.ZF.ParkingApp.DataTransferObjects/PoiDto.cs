/*
 * Mirrors the Poi entity's name, type and coordinates, and adds a Guid Id.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class PoiDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public PoiType Type { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}
