// Stand-in for the banditoth.MAUI.Multilanguage package (not served here): only what the app calls.
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using banditoth.MAUI.Multilanguage.Interfaces;

namespace banditoth.MAUI.Multilanguage.Interfaces
{
    public interface ITranslator
    {
        CultureInfo CurrentCulture { get; }
        string GetTranslation(string key);
        void SetCurrentCulture(CultureInfo culture);
    }
}

namespace banditoth.MAUI.Multilanguage
{
    // Looks keys up in the app's ResourceManager; bindings to the indexer follow culture changes.
    internal class Translator : ITranslator, INotifyPropertyChanged
    {
        internal static Translator Current { get; private set; }
        private readonly ResourceManager _manager;

        public Translator(ResourceManager manager)
        {
            _manager = manager;
            Current = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentUICulture;

        public string this[string key] => GetTranslation(key);

        public string GetTranslation(string key) => _manager.GetString(key, CurrentCulture);

        public void SetCurrentCulture(CultureInfo culture)
        {
            CurrentCulture = culture;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
        }
    }

    public class TranslationExtension : IMarkupExtension<BindingBase>
    {
        public string Key { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) =>
            new Binding($"[{Key}]", BindingMode.OneWay, source: Translator.Current);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class MultilanguageConfiguration
    {
        internal ResourceManager ResourceManager { get; private set; }

        public void UseResource(ResourceManager manager) => ResourceManager = manager;
    }

    public static class MultilanguageBuilderExtensions
    {
        public static MauiAppBuilder ConfigureMultilanguage(this MauiAppBuilder builder, Action<MultilanguageConfiguration> configure)
        {
            var configuration = new MultilanguageConfiguration();
            configure(configuration);
            builder.Services.AddSingleton<ITranslator>(new Translator(configuration.ResourceManager));
            return builder;
        }
    }
}
