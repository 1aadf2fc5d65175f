/*
 * Base page that disables itself while its BaseViewModel's IsLoading is true, hides the navigation
 * bar and turns off the iOS safe area.
 */
using CommunityToolkit.Maui.Core;
using com.ZF.ParkingApp.Mobile.Converters;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using com.ZF.ParkingApp.Mobile.ViewModels;

namespace com.ZF.ParkingApp.Mobile.Views
{
    public class BaseView : banditoth.MAUI.MVVM.Entities.BaseView
    {
        public BaseView()
        {
            SetIsEnabledBinding();
            SetValue(Microsoft.Maui.Controls.NavigationPage.HasNavigationBarProperty, false);
            On<iOS>().SetUseSafeArea(false);
        }

        protected override void OnBindingContextChanged()
        {
            // The constructor binds only if a context already exists, so the binding is re-applied
            // on each context change; non-BaseViewModel contexts get no new binding.
            SetIsEnabledBinding();
            base.OnBindingContextChanged();
        }

        private void SetIsEnabledBinding()
        {
            if (BindingContext is BaseViewModel vm)
            {
                // The converter inverts the value, so IsLoading true gives IsEnabled false.
                SetBinding(IsEnabledProperty, new Binding("IsLoading", BindingMode.OneWay, new BooleanInvertConverter(), null, null, BindingContext));
            }
        }

        public StatusBarStyle iOSStatusbarStyle { get; set; }

        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);
        }
    }
}
