/*
 * Builds a header row in code: a FluentIcons glyph label on the left runs BackCommand when tapped,
 * and a centred label shows Title.
 */
using System.Windows.Input;

namespace com.ZF.ParkingApp.Mobile.UserControls;

/// <summary>A page header: a back arrow that runs BackCommand and the Title.</summary>
public class TopNavigationBar : ContentView
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TopNavigationBar));
    public static readonly BindableProperty BackCommandProperty = BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(TopNavigationBar));

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public ICommand BackCommand { get => (ICommand)GetValue(BackCommandProperty); set => SetValue(BackCommandProperty, value); }

    public TopNavigationBar()
    {
        // The glyph is fixed; only its tap command is bound.
        var back = new Label { Text = "\uF15B", FontFamily = "FluentIcons", FontSize = 25, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(BackCommand), source: this));
        // Only the glyph label takes taps, not the whole bar.
        back.GestureRecognizers.Add(tap);
        var title = new Label { FontSize = 20, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
        // Both labels share the grid's single cell. Start and Center alignment keep the title
        // centred on the full width, whatever the glyph's size.
        Content = new Grid { Padding = new Thickness(20, 15), Children = { back, title } };
    }
}
