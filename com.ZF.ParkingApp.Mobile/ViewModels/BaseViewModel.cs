/*
 * Adds an IsLoading flag to the shared base view model, with Lock and Unlock helpers that set it
 * to true and false.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace com.ZF.ParkingApp.Mobile.ViewModels
{
    public partial class BaseViewModel : banditoth.MAUI.MVVM.Entities.BaseViewModel
    {
        [ObservableProperty] private bool _isLoading;

        internal void LockUserInterface()
        {
            IsLoading = true;
        }

        internal void UnlockUserInterface()
        {
            IsLoading = false;
        }
    }
}
