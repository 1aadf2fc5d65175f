/*
 * Day label control for a chart, with a bindable Text and a bindable IsSelected that recolors
 * dayLabel. A tap only raises OnTapped, so whoever handles it must set IsSelected itself.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class ChartDaySelector : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(View), default);
    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }
    /// <summary>
    /// The callback is not run for the default false, so the label keeps whatever color it starts
    /// with until the value first changes. After that it is DarkRed when selected and DarkGray when
    /// not.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(View), false, propertyChanged: OnIsSelectedChanged);

    private static void OnIsSelectedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ChartDaySelector chartDaySelector && newValue is bool isSelected)
        {
            chartDaySelector.dayLabel.TextColor = isSelected ? Colors.DarkRed : Colors.DarkGray;
        }
    }

    public ChartDaySelector()
	{
        InitializeComponent();
    }

    public new bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public event Action OnTapped;

    /// <summary>
    /// Raises the parameterless event and leaves IsSelected unchanged.
    /// </summary>
    void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        OnTapped?.Invoke();
    }
}
