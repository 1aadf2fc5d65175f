/*
 * Onboarding page code-behind: a BaseView whose constructor builds its XAML-defined layout.
 */
using com.ZF.ParkingApp.Mobile.Views;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class OnboardingView : BaseView
{
    public OnboardingView()
    {
        InitializeComponent();
    }
}
