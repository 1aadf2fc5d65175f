/*
 * Plant identity; ParkingArea.PlantsConcatenated joins these Name values with commas.
 */
using System;

namespace com.ZF.ParkingApp.Mobile.Entities
{
    public class Plant
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
