/*
 * Shows a centred, translated no-results text above a translated button whose Command follows
 * RetryCommand.
 */
using System.Windows.Input;
using banditoth.MAUI.Multilanguage;

namespace com.ZF.ParkingApp.Mobile.UserControls;

/// <summary>The "no results" text with a retry button that runs RetryCommand.</summary>
public class NoResultsView : ContentView
{
    public static readonly BindableProperty RetryCommandProperty = BindableProperty.Create(nameof(RetryCommand), typeof(ICommand), typeof(NoResultsView));

    public ICommand RetryCommand { get => (ICommand)GetValue(RetryCommandProperty); set => SetValue(RetryCommandProperty, value); }

    public NoResultsView()
    {
        var text = new Label { HorizontalTextAlignment = TextAlignment.Center };
        // Each label gets its text as a binding from the translation extension by key, the code
        // form of the XAML markup.
        text.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslationExtension { Key = "NoResulsView_NoResults" }).ProvideValue(null));
        var retry = new Button();
        retry.SetBinding(Button.TextProperty, ((IMarkupExtension<BindingBase>)new TranslationExtension { Key = "NoResulsView_RetryButton" }).ProvideValue(null));
        // Bound with source: this, so the command comes from this control's property rather than
        // from the inherited BindingContext.
        retry.SetBinding(Button.CommandProperty, new Binding(nameof(RetryCommand), source: this));
        Content = new VerticalStackLayout { Spacing = 10, Children = { text, retry } };
    }
}
