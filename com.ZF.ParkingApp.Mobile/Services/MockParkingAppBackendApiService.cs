/*
 * Answers backend calls with built-in data and uses no network. Parking areas and hourly
 * statistics are rebuilt on every call, with new Guids and random counts from one shared Random,
 * so Ids and numbers differ between calls. Points of interest always come back empty, the
 * attachment lookup yields null, and the version check always reports the app as up to date.
 */
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;

namespace com.ZF.ParkingApp.Mobile.Services
{
    public class MockParkingAppBackendApiService : IParkingAppBackend
    {
        /// <summary>
        /// Shared by all methods; Random.Next(min, max) returns a value from min up to max minus
        /// one, so Next(0, 750) gives 0 to 749.
        /// </summary>
        readonly Random rand = new();

        /// <summary>
        /// Marked async but awaits nothing, so it runs synchronously and returns an already
        /// completed task holding five areas.
        /// </summary>
        public async Task<IEnumerable<ParkingArea>> GetAllParkingAreas()
        {
            var result = new List<ParkingArea>();

            // Ids are generated per call, so an Id saved from one call, such as a stored
            // favourite, matches no area in a later call. EmptySpots is random in 0 to 749, always
            // below TotalCapacity 750.
            result.Add(new ParkingArea
            {
                Id = Guid.NewGuid(),
                DisplayName = "Car park Zeppelin",
                City = "Friedrischafen",
                CountryCode = "DE",
                Plants = new Plant[] { new Plant { Id = Guid.NewGuid(), Name = "Plant 1" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 2" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 3" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 4" } },
                StreetAndNumber = "Example Street",
                TotalCapacity = 750,
                EmptySpots = rand.Next(0, 750),
                GuestParkingSpotCount = 20,
                ManagerParkingSpotCount = 35,
                ElectricVehicleChargerCount = 5,
                Latitude = 47.660544478,
                Longitude = 9.468446204
            });

            // EmptySpots is 0 to 149 for capacity 150. This area shares Plant 4 with the first one
            // by name only, since every Plant gets its own new Guid; Plant 4 appears in four of
            // the five areas, each time with a different Id.
            result.Add(new ParkingArea
            {
                Id = Guid.NewGuid(),
                DisplayName = "Sportpark",
                City = "Friedrischafen",
                CountryCode = "DE",
                Plants = new Plant[] { new Plant { Id = Guid.NewGuid(), Name = "Plant 4" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 5" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 6" } },
                StreetAndNumber = "Example Street",
                TotalCapacity = 150,
                EmptySpots = rand.Next(0, 150),
                GuestParkingSpotCount = 20,
                ManagerParkingSpotCount = 35,
                ElectricVehicleChargerCount = 5,
                Latitude = 47.6605444766300,
                Longitude = 9.46844620123
            });

            // EmptySpots is 0 to 649 for capacity 650.
            result.Add(new ParkingArea
            {
                Id = Guid.NewGuid(),
                DisplayName = "P26",
                City = "Friedrischafen",
                CountryCode = "DE",
                Plants = new Plant[] { new Plant { Id = Guid.NewGuid(), Name = "Plant 1" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 4" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 3" } },
                StreetAndNumber = "Example Street",
                TotalCapacity = 650,
                EmptySpots = rand.Next(0, 650),
                GuestParkingSpotCount = 20,
                ManagerParkingSpotCount = 35,
                ElectricVehicleChargerCount = 5,
                Latitude = 47.660544476612,
                Longitude = 9.4684462012587
            });

            // The only area whose EmptySpots is fixed rather than random, and the only negative
            // value among the five, so consumers also meet a value outside the 0 to capacity range
            // the other four produce.
            result.Add(new ParkingArea
            {
                Id = Guid.NewGuid(),
                DisplayName = "P24",
                City = "Friedrischafen",
                CountryCode = "DE",
                Plants = new Plant[] { new Plant { Id = Guid.NewGuid(), Name = "Plant 4" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 5" } },
                StreetAndNumber = "Example Street",
                TotalCapacity = 550,
                EmptySpots = -1,
                GuestParkingSpotCount = 20,
                ManagerParkingSpotCount = 35,
                ElectricVehicleChargerCount = 5,
                Latitude = 47.6605444766022,
                Longitude = 9.46844620125990
            });

            // Single-plant area with EmptySpots 0 to 219 for capacity 220. The coordinate literals
            // carry more digits than a double keeps, so they are rounded when stored.
            result.Add(new ParkingArea
            {
                Id = Guid.NewGuid(),
                DisplayName = "P22",
                City = "Friedrischafen",
                CountryCode = "DE",
                Plants = new Plant[] { new Plant { Id = Guid.NewGuid(), Name = "Plant 5" } },
                StreetAndNumber = "Example Street",
                TotalCapacity = 220,
                EmptySpots = rand.Next(0, 220),
                GuestParkingSpotCount = 20,
                ManagerParkingSpotCount = 35,
                ElectricVehicleChargerCount = 5,
                Latitude = 47.6605444766027663,
                Longitude = 9.46844620125731234
            });

            // The areas keep the order in which they were added above; only their Ids and random
            // counts change between calls.
            return result;
        }

        /// <summary>
        /// Not async, so it wraps an empty sequence in a completed task; callers get no points of
        /// interest rather than null.
        /// </summary>
        public Task<IEnumerable<Poi>> GetAllPointOfInterests()
        {
            return Task.FromResult(Enumerable.Empty<Poi>());
        }

        /// <summary>
        /// Yields a completed task whose result is null for any id, so callers reading attachments
        /// must handle null.
        /// </summary>
        public async Task<ParkingAreaAttachment> GetAttachmentById(Guid attachmentId)
        {
            return null;
        }

        /// <summary>
        /// ParkingAreaid is not used: every call returns the same layout under a new Id, so the
        /// returned Id never equals the requested one. It lists three plants, one fewer than the
        /// matching first entry of GetAllParkingAreas, and draws a fresh EmptySpots from 0 to 749.
        /// </summary>
        public async Task<ParkingArea> GetParkingAreaById(Guid ParkingAreaid)
        {
            var result = new ParkingArea
            {
                Id = Guid.NewGuid(),
                DisplayName = "Car park Zeppelin",
                City = "Friedrischafen",
                CountryCode = "DE",
                Plants = new Plant[] { new Plant { Id = Guid.NewGuid(), Name = "Plant 1" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 2" }, new Plant { Id = Guid.NewGuid(), Name = "Plant 3" } },
                StreetAndNumber = "Example Street",
                TotalCapacity = 750,
                EmptySpots = rand.Next(0, 750),
                GuestParkingSpotCount = 20,
                ManagerParkingSpotCount = 35,
                ElectricVehicleChargerCount = 5,
                Latitude = 47.660544478,
                Longitude = 9.468446204
            };

            return result;
        }

        /// <summary>
        /// Neither the area id nor dayOfWeek is used; the list always holds 21 entries for hours 1
        /// to 21 in ascending order, with no entries for 0, 22 or 23.
        /// </summary>
        public async Task<IEnumerable<ParkingAreaStatistic>> GetParkingAreaStatisticById(Guid ParkingAreaid, int dayOfWeek)
        {
            return new List<ParkingAreaStatistic>
            {
                new ()
                {
                    // Each entry draws MaxFreeSpaceCount from 0 to 199 and MaxUtilizationRatio
                    // from 0 to 99 independently, so the two need not agree; for example 150 free
                    // with a ratio of 90 can occur.
                    Hour = 1,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 2,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 3,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 4,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 5,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 6,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 7,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 8,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 9,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 10,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 11,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 12,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 13,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 14,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 15,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 16,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 17,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 18,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 19,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 20,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                },

                new ()
                {
                    Hour = 21,
                    MaxFreeSpaceCount = rand.Next(0, 200),
                    MaxUtilizationRatio = rand.Next(0, 100)
                }
            };
        }

        /// <summary>
        /// Reports UP_TO_DATE for any version string; all other VersionInfo members keep their
        /// defaults.
        /// </summary>
        public Task<VersionInfo> GetVersionInfo(string version)
        {
            return Task.FromResult(new VersionInfo()
            {
                Status = AppStatus.UP_TO_DATE
            });
        }
    }
}
