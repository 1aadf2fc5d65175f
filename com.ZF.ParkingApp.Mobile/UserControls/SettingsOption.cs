/*
 * Builds a settings row in code: a FluentIcons glyph in an auto-width column, and a stacked title
 * and subtitle in the remaining width, all bound to the row's own properties. A tap anywhere on
 * the row runs TappedCommand.
 */
using System.Windows.Input;

namespace com.ZF.ParkingApp.Mobile.UserControls;

/// <summary>A settings row: icon glyph, Title and an optional SubTitle; a tap runs TappedCommand.</summary>
public class SettingsOption : ContentView
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SettingsOption));
    public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(SettingsOption));
    public static readonly BindableProperty MainFluentIconGlyphProperty = BindableProperty.Create(nameof(MainFluentIconGlyph), typeof(string), typeof(SettingsOption));
    public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(SettingsOption));

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string SubTitle { get => (string)GetValue(SubTitleProperty); set => SetValue(SubTitleProperty, value); }
    public string MainFluentIconGlyph { get => (string)GetValue(MainFluentIconGlyphProperty); set => SetValue(MainFluentIconGlyphProperty, value); }
    public ICommand TappedCommand { get => (ICommand)GetValue(TappedCommandProperty); set => SetValue(TappedCommandProperty, value); }

    public SettingsOption()
    {
        // The glyph text is drawn in the FluentIcons font, so MainFluentIconGlyph needs a code
        // point from that font.
        var icon = new Label { FontFamily = "FluentIcons", FontSize = 25, VerticalOptions = LayoutOptions.Center };
        icon.SetBinding(Label.TextProperty, new Binding(nameof(MainFluentIconGlyph), source: this));
        var title = new Label { FontSize = 18 };
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
        var subTitle = new Label { FontSize = 14 };
        subTitle.SetBinding(Label.TextProperty, new Binding(nameof(SubTitle), source: this));
        // Hides the subtitle only when SubTitle is null, which leaves the title centred on its
        // own; the title has no such binding.
        subTitle.SetBinding(IsVisibleProperty, new Binding(nameof(SubTitle), source: this, converter: new Converters.NullToFalseConverter()));
        var texts = new VerticalStackLayout { VerticalOptions = LayoutOptions.Center, Children = { title, subTitle } };
        // The icon stays in column 0, which takes the glyph's width. The texts go to column 1,
        // which fills what is left after 10 units of spacing.
        Grid.SetColumn(texts, 1);
        Content = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) }, ColumnSpacing = 10, Children = { icon, texts } };

        var tap = new TapGestureRecognizer();
        // Bound, so a TappedCommand set later still reaches the recognizer; with none set, a tap
        // does nothing.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(TappedCommand), source: this));
        GestureRecognizers.Add(tap);
    }
}
