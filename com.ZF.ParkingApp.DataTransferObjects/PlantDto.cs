/*
 * Names a plant, with an optional identifier and optional points of interest.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public class PlantDto
{
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public IEnumerable<PoiDto>? Pois { get; set; }
}
