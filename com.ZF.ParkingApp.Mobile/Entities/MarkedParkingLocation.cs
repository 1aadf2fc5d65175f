/*
 * Holds a parking area Guid plus latitude and longitude coordinates.
 */
using System;

namespace com.ZF.ParkingApp.Mobile.Entities
{
    public class MarkedParkingLocation
    {
        public Guid ParkingAreaId { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
