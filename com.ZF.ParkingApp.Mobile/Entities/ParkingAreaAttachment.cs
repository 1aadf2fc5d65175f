/*
 * Observable attachment payload holding file data as a string, its Guid, MIME type and original
 * file name.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace com.ZF.ParkingApp.Mobile.Entities
{
    public partial class ParkingAreaAttachment : ObservableObject
    {
        /// <summary>
        /// Stored as given; this class does no encoding or decoding.
        /// </summary>
        [ObservableProperty]
        private string _fileData;

        [ObservableProperty]
        private Guid _id;

        [ObservableProperty]
        private string _mimeType;

        [ObservableProperty]
        private string _originalFileName;
    }
}
