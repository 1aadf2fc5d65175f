/*
 * Shows a settings row whose two icon glyphs, title, selected value and tap command are bindable
 * properties, so a page can set or bind each one. Each CLR property reads or writes its backing
 * BindableProperty through GetValue and SetValue.
 */
using System.Windows.Input;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class SettingsPicker : ContentView
{
    /// <summary>
    /// Unless set or bound, this falls back to a fixed glyph string; the secondary icon has its own
    /// fixed default.
    /// </summary>
    public static readonly BindableProperty MainFluentIconGlyphProperty =
        BindableProperty.Create(nameof(MainFluentIconGlyph), typeof(string), typeof(View), "\uE04F");

    public static readonly BindableProperty SecondaryFluentIconGlyphProperty =
        BindableProperty.Create(nameof(SecondaryFluentIconGlyph), typeof(string), typeof(View), "\uF2A1");

    /// <summary>
    /// Title and SelectedValue have no default value, so they read null until something sets them.
    /// </summary>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(View));
    
    public static readonly BindableProperty SelectedValueProperty =
        BindableProperty.Create(nameof(SelectedValue), typeof(string), typeof(View));

    /// <summary>
    /// This has no default either, so it reads null until a caller supplies a command.
    /// </summary>
    public static readonly BindableProperty TappedCommandProperty =
        BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(View));

    public SettingsPicker()
    {
        // Loads the control's XAML-defined content; it must run before any named child element is
        // touched.
        InitializeComponent();
    }

    public string MainFluentIconGlyph
    {
        get => (string)GetValue(MainFluentIconGlyphProperty);
        set => SetValue(MainFluentIconGlyphProperty, value);
    }

    public string SecondaryFluentIconGlyph
    {
        get => (string)GetValue(SecondaryFluentIconGlyphProperty);
        set => SetValue(SecondaryFluentIconGlyphProperty, value);
    }
    
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string SelectedValue
    {
        get => (string)GetValue(SelectedValueProperty);
        set => SetValue(SelectedValueProperty, value);
    }

    public ICommand TappedCommand
    {
        get => (ICommand)GetValue(TappedCommandProperty);
        set => SetValue(TappedCommandProperty, value);
    }
    
    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
    }
}
