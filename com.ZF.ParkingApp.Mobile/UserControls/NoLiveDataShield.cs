/*
 * Shows a bold translated title above a translated text, stacked with 5 units of spacing.
 */
using banditoth.MAUI.Multilanguage;

namespace com.ZF.ParkingApp.Mobile.UserControls;

/// <summary>The notice shown for a parking area without live data.</summary>
public class NoLiveDataShield : ContentView
{
    public NoLiveDataShield()
    {
        var title = new Label { FontAttributes = FontAttributes.Bold };
        // Asks the translation extension for a binding by key, which is the code form of using it
        // in XAML.
        title.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslationExtension { Key = "NoLiveDataShield_Title" }).ProvideValue(null));
        var content = new Label();
        content.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslationExtension { Key = "NoLiveDataShield_Content" }).ProvideValue(null));
        Content = new VerticalStackLayout { Spacing = 5, Children = { title, content } };
    }
}
