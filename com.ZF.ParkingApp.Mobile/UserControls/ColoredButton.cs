/*
 * Builds a rounded, tappable button in code: an optional icon label and a text label sit centred
 * in a Frame. Every visual part binds to the control's own bindable properties, so callers set
 * colours, texts and the command from XAML or through bindings.
 */
using System.Windows.Input;

namespace com.ZF.ParkingApp.Mobile.UserControls;

/// <summary>A rounded button with an optional icon glyph and a text; a tap runs TappedCommand.</summary>
public class ColoredButton : ContentView
{
    /// <summary>
    /// None of these properties has a default value, so texts, colours and the command stay null
    /// until set.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ColoredButton));
    public static readonly BindableProperty GlyphProperty = BindableProperty.Create(nameof(Glyph), typeof(string), typeof(ColoredButton));
    public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(ColoredButton));
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(ColoredButton));
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ColoredButton));
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ColoredButton));

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Glyph { get => (string)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
    public ICommand TappedCommand { get => (ICommand)GetValue(TappedCommandProperty); set => SetValue(TappedCommandProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    public ColoredButton()
    {
        var glyph = new Label { FontFamily = "FluentIcons", FontSize = 20, VerticalOptions = LayoutOptions.Center };
        // Bindings use source: this so they read the control's own properties, not the inherited
        // BindingContext. OnboardingView, for one, binds TappedCommand to NextCommand through that
        // context.
        glyph.SetBinding(Label.TextProperty, new Binding(nameof(Glyph), source: this));
        // Hides the icon label only when Glyph is null; an empty string still leaves it visible.
        glyph.SetBinding(IsVisibleProperty, new Binding(nameof(Glyph), source: this, converter: new Converters.NullToFalseConverter()));
        glyph.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
        var text = new Label { VerticalOptions = LayoutOptions.Center };
        text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        text.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));

        var frame = new Frame
        {
            CornerRadius = 10,
            HasShadow = false,
            Padding = new Thickness(15, 10),
            Content = new HorizontalStackLayout { Spacing = 5, HorizontalOptions = LayoutOptions.Center, Children = { glyph, text } }
        };
        // Color fills the frame, not the ContentView itself.
        frame.SetBinding(BackgroundColorProperty, new Binding(nameof(Color), source: this));
        // Qualified because inside this class BorderColorProperty means the button's own property,
        // not the Frame's.
        frame.SetBinding(Microsoft.Maui.Controls.Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
        Content = frame;

        // The recognizer sits on the whole control, so a tap anywhere on it runs TappedCommand;
        // with no command bound, a tap does nothing.
        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(TappedCommand), source: this));
        GestureRecognizers.Add(tap);
    }
}
