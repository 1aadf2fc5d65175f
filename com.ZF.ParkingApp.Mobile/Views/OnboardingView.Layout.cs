/*
 * Builds the onboarding screen in code: six pages stacked in one grid cell, with only the page
 * matching CurrentIndex visible. Below them sits a footer with one dot per page and a Next button,
 * all bound to the BindingContext.
 */
using banditoth.MAUI.Multilanguage;
using com.ZF.ParkingApp.Mobile.Converters;
using com.ZF.ParkingApp.Mobile.UserControls;
using com.ZF.ParkingApp.Mobile.ViewModels;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace com.ZF.ParkingApp.Mobile.Views;

public partial class OnboardingView : BaseView
{
    /// <summary>
    /// Must match the onboarding_1 to onboarding_6 images and the translation keys 0 to 5.
    /// </summary>
    private const int PageCount = 6;

    /// <summary>
    /// Of the footer's three equal columns, the first stays empty, so the dots in the middle column
    /// sit centred on the screen.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "OnboardingView";
        iOSStatusbarStyle = StatusBarStyle.DarkContent;
        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, false);

        var pages = new Grid();
        for (int index = 0; index < PageCount; index++)
        {
            pages.Children.Add(CreatePage(index));
        }

        var scrollView = new ScrollView { Content = pages };
        Grid.SetRow(scrollView, 0);

        var indicators = new HorizontalStackLayout
        {
            Spacing = 2,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(indicators, 1);
        for (int index = 0; index < PageCount; index++)
        {
            indicators.Children.Add(CreateIndicator(index));
        }

        var nextButton = new ColoredButton
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        nextButton.SetValue(ColoredButton.ColorProperty, Colors.White);
        nextButton.SetValue(ColoredButton.BorderColorProperty, Colors.White);
        nextButton.TextColor = (Color)Application.Current.Resources["Primary"];
        Grid.SetColumn(nextButton, 2);
        nextButton.SetBinding(ColoredButton.TappedCommandProperty, new Binding("NextCommand"));
        nextButton.SetBinding(ColoredButton.TextProperty, Translate("OnbaordingView_NextButton"));

        var footer = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            }
        };
        Grid.SetRow(footer, 1);
        footer.Children.Add(indicators);
        footer.Children.Add(nextButton);

        var root = new Grid
        {
            Padding = new Thickness(20),
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        root.Children.Add(scrollView);
        root.Children.Add(footer);

        Content = root;
    }

    private static VerticalStackLayout CreatePage(int index)
    {
        var page = new VerticalStackLayout
        {
            Spacing = 40,
            VerticalOptions = LayoutOptions.Center
        };
        // Compares as strings via ToString, so page 2 shows while CurrentIndex reads as 2.
        page.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("CurrentIndex", converter: new ObjectEqualityConverter(), converterParameter: index.ToString()));

        // Keys use the zero-based index while the image name adds one: index 0 reads onboarding_1
        // and OnbaordingView_0_Title.
        page.Children.Add(new Image
        {
            Source = ImageSource.FromFile($"onboarding_{index + 1}"),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 300
        });
        page.Children.Add(CreateLabel($"OnbaordingView_{index}_Title", "TitleLabel"));
        page.Children.Add(CreateLabel($"OnbaordingView_{index}_Content", "SmallGrayLabel"));
        return page;
    }

    private static Label CreateLabel(string translationKey, string styleKey)
    {
        var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
        label.SetBinding(Label.TextProperty, Translate(translationKey));
        label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
        return label;
    }

    private static CircleBoxView CreateIndicator(int index)
    {
        var indicator = new CircleBoxView();
        indicator.SetValue(CircleBoxView.DiameterProperty, 5d);
        indicator.SetBinding(BoxView.ColorProperty,
            new Binding("CurrentIndex", converter: new OnboardingScreenIndexToColorConverter(), converterParameter: index));
        return indicator;
    }

    private static BindingBase Translate(string key)
    {
        return ((IMarkupExtension<BindingBase>)new TranslationExtension { Key = key }).ProvideValue(null);
    }
}
