/*
 * Summarises one plant's parking areas for a list row. Setting ParkingAreas raises change events
 * for all five derived totals, and each total is recomputed from the areas on every read.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace com.ZF.ParkingApp.Mobile.Entities
{
    /// <summary>A plant with the totals of its online parking areas and the count of offline ones.</summary>
    public partial class PlantListItem : ObservableObject
    {
        [ObservableProperty]
        private string _plantName;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(OnlineEmptySpots), nameof(OnlineTotal), nameof(OnlinePercentage), nameof(OnlineUtilization), nameof(OfflineTotal))]
        private IEnumerable<ParkingArea> _parkingAreas;

        /// <summary>
        /// An area is online when EmptySpots is zero or more and offline when it is negative. For
        /// example, areas with 10 of 40 and -1 of 50 give 10 empty, 40 total, 25 percent, 75
        /// utilization and 1 offline.
        /// </summary>
        private IEnumerable<ParkingArea> OnlineAreas => ParkingAreas?.Where(z => z.EmptySpots >= 0) ?? Enumerable.Empty<ParkingArea>();
        public int OnlineEmptySpots => OnlineAreas.Sum(z => z.EmptySpots);
        public int OnlineTotal => OnlineAreas.Sum(z => z.TotalCapacity);
        public double OnlinePercentage => OnlineTotal > 0 ? OnlineEmptySpots * 100d / OnlineTotal : 0;
        public double OnlineUtilization => OnlineTotal > 0 ? 100 - OnlinePercentage : 0;
        public int OfflineTotal => ParkingAreas?.Count(z => z.EmptySpots < 0) ?? 0;
    }
}
