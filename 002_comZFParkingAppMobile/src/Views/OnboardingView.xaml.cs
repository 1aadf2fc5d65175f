using CommunityToolkit.Maui.Views;
using banditoth.MAUI.Multilanguage.Services;
using com.ZF.ParkingApp.Mobile.ViewModels.ViewModelBase;
using com.ZF.ParkingApp.Mobile.ViewModels.ViewModelBase.SelectorViewModelBase;
using com.ZF.ParkingApp.Mobile.Views;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class OnboardingView : BaseView
{
    public OnboardingView()
    {
        // Builds the XAML layout; named elements stay null until this runs.
        InitializeComponent();
    }
}
