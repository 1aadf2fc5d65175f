/*
 * Observable parking-area model. Its generated properties raise change events for the computed
 * values that depend on them, so bindings to Utilization, FreeSpacePercentage,
 * IsOfflineParkingArea, HasEvChargers, PlantsConcatenated and PreviewImageAttachmentId update when
 * their sources change. IsFavourite and IsParkedHere read user configuration from the app-wide
 * service provider on each access, so they get no automatic notifications; callers invoke Refresh
 * after that configuration changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices.Sensors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;

namespace com.ZF.ParkingApp.Mobile.Entities
{
    public partial class ParkingArea : ObservableObject
    {
        /// <summary>
        /// Obsolete as a warning only; nothing here keeps it in step with Plants, and
        /// PlantsConcatenated ignores it.
        /// </summary>
        [Obsolete("This property have been changed to Plants. This must be used only for backward compatibility.", false)]
        public string Plant { get; set; }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PreviewImageAttachmentId))]
        private ObservableCollection<AttachmentInfo>? _attachmentIds;

        [ObservableProperty]
        private string _city;

        [ObservableProperty]
        private string _countryCode;

        [ObservableProperty]
        private string _displayName;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasEvChargers))]
        private int? _electricVehicleChargerCount;

        [ObservableProperty]
        private int? _employeeParkingSpotCount;

        /// <summary>
        /// A negative count marks the area offline via IsOfflineParkingArea, yet Utilization still
        /// computes from it: EmptySpots -1 of 100 gives 101.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Utilization))]
        [NotifyPropertyChangedFor(nameof(FreeSpacePercentage))]
        [NotifyPropertyChangedFor(nameof(IsOfflineParkingArea))]
        private int _emptySpots;

        [ObservableProperty]
        private int? _guestParkingSpotCount;

        [ObservableProperty]
        private Guid _id;

        [ObservableProperty]
        private double _latitude;

        [ObservableProperty]
        private double _longitude;

        [ObservableProperty]
        private int? _managerParkingSpotCount;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PlantsConcatenated))]
        private Plant[]? _plants;

        [ObservableProperty]
        private string _streetAndNumber;

        [ObservableProperty]
        private IEnumerable<Poi>? _pois;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Utilization))]
        [NotifyPropertyChangedFor(nameof(FreeSpacePercentage))]
        private int _totalCapacity;

        public Guid? PreviewImageAttachmentId => AttachmentIds?.FirstOrDefault(z => z.Type == AttachmentType.Logo)?.Id;

        /// <summary>
        /// Resolved from the service provider on every read; yields false when the service is
        /// absent.
        /// </summary>
        public bool IsFavourite => MauiProgram.ServiceProvider.GetService<IUserConfiguration>()?.FavouriteParkingLots.Any(z => z == Id) ?? false;

        /// <summary>
        /// A missing service or ParkingLocation leaves null on the left, which never equals Id,
        /// giving false.
        /// </summary>
        public bool IsParkedHere => MauiProgram.ServiceProvider.GetService<IUserConfiguration>()?.ParkingLocation?.ParkingAreaId == Id;

        /// <summary>
        /// EmptySpots 25 of TotalCapacity 100 gives (1 - 0.25) * 100 = 75; zero or negative
        /// capacity yields 0 rather than dividing.
        /// </summary>
        public double Utilization =>
            TotalCapacity > 0 ?
                ((1 - ((double)EmptySpots / TotalCapacity)) * 100d) :
                0;
        public double FreeSpacePercentage =>
            TotalCapacity > 0 ?
                ((double)EmptySpots / TotalCapacity) * 100d : 0;
        public Location Location => new Location(Latitude, Longitude);
        public bool IsOfflineParkingArea => EmptySpots < 0;
        public bool HasEvChargers => (ElectricVehicleChargerCount ?? 0) > 0;
        public string PlantsConcatenated => Plants != null ? string.Join(", ", Plants.Select(z => z.Name)) : null;

        /// <summary>
        /// Raises events for the values that have no generated notifications; the other computed
        /// values rely on their source setters instead.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged(nameof(IsFavourite));
            OnPropertyChanged(nameof(IsParkedHere));
            OnPropertyChanged(nameof(Utilization));
            OnPropertyChanged(nameof(Location));
        }
    }
}
