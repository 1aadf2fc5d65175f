/*
 * Builds the parking place detail page in code as a four-row grid. The map fills the star-sized
 * first row, and the back and favourite buttons are overlaid on it. Below come the details, a
 * separator and the navigate and park buttons. Every value binds by path to the page's binding
 * context, mostly under DisplayedParkingArea. The counter bar, chart and no-live-data shield each
 * set their visibility by passing EmptySpots through a converter with parameter 0.
 */
using banditoth.MAUI.Multilanguage;
using com.ZF.ParkingApp.Mobile.Converters;
using com.ZF.ParkingApp.Mobile.UserControls;
using com.ZF.ParkingApp.Mobile.ViewModels;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls.Xaml;
using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace com.ZF.ParkingApp.Mobile.Views;

/// <summary>
/// The detail page of a parking place
/// </summary>
public partial class ParkingPlaceDetailView : BaseView
{
    /// <summary>
    /// The back and favourite buttons are added after the map in the same row, so they draw on top
    /// of it.
    /// </summary>
    private void InitializeComponent()
    {
        SetValue(iOSPage.UseSafeAreaProperty, false);
        iOSStatusbarStyle = StatusBarStyle.DarkContent;
        Title = "ParkingPlaceDetailView";

        var rootGrid = new Grid
        {
            IgnoreSafeArea = true,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 20,
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill
        };

        // Map
        map = new ParkingAppMap
        {
            IsTrafficEnabled = true,
            IsShowingUser = true
        };
        map.SetBinding(ParkingAppMap.ParkingAreaProperty, "ParkingLots");
        map.SetBinding(ParkingAppMap.PoisProperty, "PointOfInterests");
        Grid.SetRow(map, 0);
        rootGrid.Children.Add(map);

        // Back button
        var backButton = new Grid
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start,
            Margin = new Thickness(20, 15, 0, 0)
        };
        Grid.SetRow(backButton, 0);
        var backTap = new TapGestureRecognizer();
        backTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");
        backButton.GestureRecognizers.Add(backTap);
        backButton.Children.Add(CreateCircle(46, Colors.LightGray));
        backButton.Children.Add(CreateCircle(45, Colors.White));
        backButton.Children.Add(new Label
        {
            Text = "\uF2A8",
            FontSize = 25,
            TextColor = Colors.Black,
            FontFamily = "FluentIcons",
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        });
        rootGrid.Children.Add(backButton);

        // Favourite button
        var favouriteButton = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start,
            Margin = new Thickness(0, 15, 20, 0)
        };
        Grid.SetRow(favouriteButton, 0);
        var favouriteTap = new TapGestureRecognizer();
        favouriteTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleFavouriteCommand");
        favouriteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "DisplayedParkingArea");
        favouriteButton.GestureRecognizers.Add(favouriteTap);
        favouriteButton.Children.Add(CreateCircle(46, Colors.LightGray));
        favouriteButton.Children.Add(CreateCircle(45, Colors.White));
        var favouriteIcon = new FavouriteIcon
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        favouriteIcon.SetBinding(FavouriteIcon.IsFavouriteProperty, "DisplayedParkingArea.IsFavourite");
        favouriteButton.Children.Add(favouriteIcon);
        rootGrid.Children.Add(favouriteButton);

        // Details
        var details = new VerticalStackLayout
        {
            Spacing = 5,
            Margin = new Thickness(20, 0),
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(details, 1);

        var header = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions = { new RowDefinition(GridLength.Auto) },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        var headerTexts = new VerticalStackLayout
        {
            Spacing = 1,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(headerTexts, 0);

        var titleRow = new HorizontalStackLayout { Spacing = 10 };
        var titleLabel = new Label();
        titleLabel.SetBinding(Label.TextProperty, "DisplayedParkingArea.DisplayName");
        titleLabel.SetDynamicResource(VisualElement.StyleProperty, "TitleLabel");
        titleLabel.LineBreakMode = LineBreakMode.WordWrap;
        titleRow.Children.Add(titleLabel);

        var offlineIcon = new Label { Text = "\uF60A" };
        offlineIcon.SetBinding(VisualElement.IsVisibleProperty, "DisplayedParkingArea.IsOfflineParkingArea");
        offlineIcon.FontFamily = "FluentIcons";
        offlineIcon.FontSize = 20;
        offlineIcon.TextColor = GetColor("Gray400");
        offlineIcon.VerticalOptions = LayoutOptions.Center;
        offlineIcon.VerticalTextAlignment = TextAlignment.Center;
        titleRow.Children.Add(offlineIcon);
        headerTexts.Children.Add(titleRow);

        var addressLabel = new Label
        {
            TextColor = GetColor("Gray400"),
            LineBreakMode = LineBreakMode.WordWrap
        };
        var addressText = new FormattedString();
        var plantsSpan = new Span();
        plantsSpan.SetBinding(Span.TextProperty, "DisplayedParkingArea.PlantsConcatenated");
        addressText.Spans.Add(plantsSpan);
        addressText.Spans.Add(new Span { Text = " " });
        var streetSpan = new Span();
        streetSpan.SetBinding(Span.TextProperty, "DisplayedParkingArea.StreetAndNumber");
        addressText.Spans.Add(streetSpan);
        addressLabel.FormattedText = addressText;
        headerTexts.Children.Add(addressLabel);
        header.Children.Add(headerTexts);

        var thumbnail = new Image();
        thumbnail.SetBinding(Image.SourceProperty, "ThumbnailImage");
        thumbnail.Aspect = Aspect.AspectFill;
        Grid.SetColumn(thumbnail, 1);
        thumbnail.HeightRequest = 70;
        thumbnail.WidthRequest = 70;
        thumbnail.VerticalOptions = LayoutOptions.Center;
        thumbnail.HorizontalOptions = LayoutOptions.Center;
        var thumbnailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        thumbnailTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenAttachmentsCommand");
        thumbnail.GestureRecognizers.Add(thumbnailTap);
        header.Children.Add(thumbnail);
        details.Children.Add(header);

        var counterBar = new ParkingCounterBar();
        counterBar.SetBinding(ParkingCounterBar.FreeProperty, "DisplayedParkingArea.EmptySpots");
        counterBar.SetBinding(ParkingCounterBar.FreeSpacePercentageProperty, "DisplayedParkingArea.FreeSpacePercentage");
        counterBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayedParkingArea.EmptySpots", converter: new GreaterThanToTrueConverter(), converterParameter: 0));
        counterBar.SetBinding(ParkingCounterBar.TotalAvailableProperty, "DisplayedParkingArea.TotalCapacity");
        counterBar.SetBinding(ParkingCounterBar.UtilizationProperty, "DisplayedParkingArea.Utilization");
        counterBar.Margin = new Thickness(0, 20);
        details.Children.Add(counterBar);

        var availabilityChart = new ParkingAvailabilityChart();
        availabilityChart.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayedParkingArea.EmptySpots", converter: new GreaterThanToTrueConverter(), converterParameter: 0));
        availabilityChart.SetBinding(ParkingAvailabilityChart.StatisticProperty, "Statistic");
        availabilityChart.SetBinding(ParkingAvailabilityChart.SelectedDayOfWeekProperty, "StatisticDayOfWeek");
        availabilityChart.SetBinding(ParkingAvailabilityChart.OnSelectedDayOfWeekChangedCommandProperty, "OnStatisticDayOfWeekChangedCommand");
        availabilityChart.HeightRequest = 220;
        availabilityChart.HorizontalOptions = LayoutOptions.Fill;
        availabilityChart.VerticalOptions = LayoutOptions.Center;
        details.Children.Add(availabilityChart);

        details.Children.Add(CreateInfoRow(
            new Binding("DisplayedParkingArea.TotalCapacity", converter: new NullToFalseConverter()),
            "\uF7CD", "ParkingPlaceDetailView_TotalCapacity", "DisplayedParkingArea.TotalCapacity"));
        details.Children.Add(CreateInfoRow(
            new Binding("DisplayedParkingArea.EmptySpots", converter: new GreaterThanToTrueConverter(), converterParameter: 0),
            "\uF05B", "ParkingPlaceDetailView_Empty", "DisplayedParkingArea.EmptySpots"));
        details.Children.Add(CreateInfoRow(
            new Binding("DisplayedParkingArea.GuestParkingSpotCount", converter: new NullToFalseConverter()),
            "\uEAB6", "ParkingPlaceDetailView_Guest", "DisplayedParkingArea.GuestParkingSpotCount"));
        details.Children.Add(CreateInfoRow(
            new Binding("DisplayedParkingArea.ManagerParkingSpotCount", converter: new NullToFalseConverter()),
            "\uE91A", "ParkingPlaceDetailView_Manager", "DisplayedParkingArea.ManagerParkingSpotCount"));
        details.Children.Add(CreateInfoRow(
            new Binding("DisplayedParkingArea.ElectricVehicleChargerCount", converter: new NullToFalseConverter()),
            "\uF1CF", "ParkingPlaceDetailView_Electric", "DisplayedParkingArea.ElectricVehicleChargerCount"));

        var noLiveDataShield = new NoLiveDataShield { Margin = new Thickness(0, 20) };
        noLiveDataShield.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayedParkingArea.EmptySpots", converter: new LowerThanToTrueConverter(), converterParameter: 0));
        details.Children.Add(noLiveDataShield);

        var shuttleLabel = new Label();
        shuttleLabel.SetBinding(Label.TextProperty, Translate("ParkingPlaceDetailView_OpenZFShuttle"));
        shuttleLabel.Margin = new Thickness(0, 10);
        Grid.SetColumn(shuttleLabel, 1);
        shuttleLabel.TextDecorations = TextDecorations.Underline;
        shuttleLabel.FontSize = 11;
        shuttleLabel.HorizontalOptions = LayoutOptions.Fill;
        shuttleLabel.LineBreakMode = LineBreakMode.WordWrap;
        shuttleLabel.TextColor = GetColor("Tertiary");
        var shuttleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        shuttleTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenZFShuttleCommand");
        shuttleLabel.GestureRecognizers.Add(shuttleTap);
        details.Children.Add(shuttleLabel);
        rootGrid.Children.Add(details);

        var separator = new Separator
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(separator, 2);
        rootGrid.Children.Add(separator);

        // Buttons
        var buttons = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            ColumnSpacing = 20,
            VerticalOptions = LayoutOptions.Fill,
            RowDefinitions = { new RowDefinition(GridLength.Auto) },
            Margin = new Thickness(20, 0, 20, 20)
        };
        Grid.SetRow(buttons, 3);

        var navigateButton = new ColoredButton();
        navigateButton.SetBinding(ColoredButton.TextProperty, Translate("ParkingPlaceDetailView_Navigate"));
        navigateButton.SetValue(ColoredButton.GlyphProperty, "\uF158");
        navigateButton.SetBinding(ColoredButton.TappedCommandProperty, "NavigateCommand");
        Grid.SetColumn(navigateButton, 0);
        navigateButton.SetDynamicResource(VisualElement.StyleProperty, "BlueButton");
        navigateButton.HeightRequest = 50;
        buttons.Children.Add(navigateButton);

        var parkCarButton = new ColoredButton();
        parkCarButton.SetBinding(ColoredButton.TappedCommandProperty, "ToggleParkCarCommand");
        Grid.SetColumn(parkCarButton, 1);
        parkCarButton.SetBinding(VisualElement.StyleProperty, new Binding("DisplayedParkingArea.IsParkedHere", converter: new CarParkedBoolToButtonStyleConverter()));
        parkCarButton.HeightRequest = 50;
        buttons.Children.Add(parkCarButton);
        rootGrid.Children.Add(buttons);

        Content = rootGrid;
    }

    /// <summary>
    /// The caller supplies the visibility binding so each row can hide on its own condition. The
    /// text is a translated caption span followed by a bold span bound to countPath.
    /// </summary>
    private HorizontalStackLayout CreateInfoRow(BindingBase isVisibleBinding, string glyph, string translationKey, string countPath)
    {
        var row = new HorizontalStackLayout { Spacing = 10 };
        row.SetBinding(VisualElement.IsVisibleProperty, isVisibleBinding);

        row.Children.Add(new Label
        {
            Text = glyph,
            FontFamily = "FluentIcons",
            TextColor = GetColor("Primary"),
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        });

        var text = new FormattedString();
        var captionSpan = new Span();
        captionSpan.SetBinding(Span.TextProperty, Translate(translationKey));
        text.Spans.Add(captionSpan);
        var countSpan = new Span();
        countSpan.SetBinding(Span.TextProperty, countPath);
        countSpan.FontAttributes = FontAttributes.Bold;
        text.Spans.Add(countSpan);
        row.Children.Add(new Label { FormattedText = text });

        return row;
    }

    /// <summary>
    /// Stacking a 46 circle under a 45 white one leaves a thin light gray ring.
    /// </summary>
    private static CircleBoxView CreateCircle(double diameter, Color color)
    {
        var circle = new CircleBoxView
        {
            Color = color,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };
        circle.SetValue(CircleBoxView.DiameterProperty, diameter);
        return circle;
    }

    /// <summary>
    /// Gets the binding by calling the translation extension's ProvideValue with a null service
    /// provider.
    /// </summary>
    private static BindingBase Translate(string key) =>
        ((IMarkupExtension<BindingBase>)new TranslationExtension { Key = key }).ProvideValue(null!);

    private Color GetColor(string key)
    {
        // Page resources are searched before application resources. A missing key returns null.
        if (Resources.TryGetValue(key, out var value) || Application.Current?.Resources.TryGetValue(key, out value) == true)
        {
            return (Color)value;
        }

        return null!;
    }
}
