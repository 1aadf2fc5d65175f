/*
 * Observable attachment reference of Guid and AttachmentType; ParkingArea takes the first Logo
 * entry as preview image.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using com.ZF.ParkingApp.Mobile.Enumerations;

namespace com.ZF.ParkingApp.Mobile.Entities
{
    public partial class AttachmentInfo : ObservableObject
    {
        [ObservableProperty]
        private Guid _id;

        [ObservableProperty]
        private AttachmentType _type;
    }
}
