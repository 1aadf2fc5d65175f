// Stand-in for the banditoth.MAUI.MVVM package (not served here): only what the app calls.
using banditoth.MAUI.MVVM.Entities;
using banditoth.MAUI.MVVM.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;

namespace banditoth.MAUI.MVVM.Entities
{
    public class BaseViewModel : ObservableObject
    {
        public INavigation Navigation { get; set; }

        public virtual void OnViewAppearing() { }

        public virtual void OnViewDisapearing() { }
    }

    public class BaseView : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as BaseViewModel)?.OnViewAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as BaseViewModel)?.OnViewDisapearing();
        }
    }
}

namespace banditoth.MAUI.MVVM.Interfaces
{
    public interface INavigator
    {
        Page GetInstance<TViewModel>() where TViewModel : BaseViewModel;
        Page GetInstance<TViewModel>(Action<TViewModel, Page> initialiser, bool initialiseBeforeBinding) where TViewModel : BaseViewModel;
    }
}

namespace banditoth.MAUI.MVVM
{
    public class MvvmConfiguration
    {
        private readonly IServiceCollection _services;
        internal Dictionary<Type, Type> Views { get; } = new();

        internal MvvmConfiguration(IServiceCollection services) => _services = services;

        public void Register<TViewModel, TView>() where TViewModel : BaseViewModel where TView : Page
        {
            _services.AddTransient<TViewModel>();
            _services.AddTransient<TView>();
            Views[typeof(TViewModel)] = typeof(TView);
        }
    }

    // Builds the view registered for a view model, both from DI, and binds them.
    internal class Navigator : INavigator
    {
        private readonly IServiceProvider _services;
        private readonly MvvmConfiguration _configuration;

        public Navigator(IServiceProvider services, MvvmConfiguration configuration)
        {
            _services = services;
            _configuration = configuration;
        }

        public Page GetInstance<TViewModel>() where TViewModel : BaseViewModel => GetInstance<TViewModel>(null, false);

        public Page GetInstance<TViewModel>(Action<TViewModel, Page> initialiser, bool initialiseBeforeBinding) where TViewModel : BaseViewModel
        {
            var view = (Page)_services.GetRequiredService(_configuration.Views[typeof(TViewModel)]);
            var viewModel = _services.GetRequiredService<TViewModel>();
            viewModel.Navigation = view.Navigation;
            if (initialiseBeforeBinding)
                initialiser?.Invoke(viewModel, view);
            view.BindingContext = viewModel;
            if (!initialiseBeforeBinding)
                initialiser?.Invoke(viewModel, view);
            return view;
        }
    }

    public static class MvvmBuilderExtensions
    {
        public static MauiAppBuilder ConfigureMvvm(this MauiAppBuilder builder, Action<MvvmConfiguration> configure)
        {
            var configuration = new MvvmConfiguration(builder.Services);
            configure(configuration);
            builder.Services.AddSingleton<INavigator>(services => new Navigator(services, configuration));
            return builder;
        }
    }
}
