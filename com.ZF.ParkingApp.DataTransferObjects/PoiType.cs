/*
 * Kinds of point of interest; zero makes UNKNOWN the default value.
 */
namespace com.ZF.ParkingApp.DataTransferObjects;

public enum PoiType
{
    UNKNOWN = 0,
    ENTRY = 1,
    EXIT = 2,
    BARRIER = 10
}
