/*
 * A pill-shaped on/off switch. A tap flips the two-way IsToggled property when the control is
 * enabled. The change callback then recolours the background and moves the thumb between grid
 * columns 0 and 1. Corner radii are recomputed from each allocated height, so both boxes stay
 * rounded at any size.
 */
using System.Diagnostics.CodeAnalysis;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class ColoredToggle : ContentView
{
    /// <summary>
    /// The binding is two-way, so a tap-driven change flows back to the bound source. The callback
    /// runs only when the value actually differs.
    /// </summary>
    public static readonly BindableProperty IsToggledProperty =
        BindableProperty.Create(
            nameof(IsToggled), typeof(bool), typeof(View), default(bool), BindingMode.TwoWay, null,
            OnToggleChanged);
    
     public bool IsToggled
    {
        get => (bool)GetValue(IsToggledProperty);
        set => SetValue(IsToggledProperty, value);
    }
    
    public ColoredToggle()
    {
        InitializeComponent();
    }
    
    protected override void OnSizeAllocated(double width, double height)
    {
        // A radius of half the height turns each box into a capsule. For example, a height of 30
        // gives a radius of 15.
        backgroundBoxView.CornerRadius = new CornerRadius(height / 2);
        thumbBoxView.CornerRadius = new CornerRadius(height / 2);
        base.OnSizeAllocated(width, height);
    }
    
    private static void OnToggleChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is ColoredToggle toggle && newValue is bool newBool)
        {
            toggle.backgroundBoxView.Color = newBool ? Color.FromHex("#00ABE7") : Color.FromHex("#BFBFBF");
            // The thumb sits in column 1 when on and in column 0 when off.
            toggle.thumbBoxView.SetValue(Grid.ColumnProperty, newBool ? 1 : 0);
        }
    }
    
    private void OnControlTapped(object? sender, TappedEventArgs e)
    {
        // A disabled control ignores taps, so the value cannot change from the UI.
        if (IsEnabled)
            IsToggled = !IsToggled;
    }
}
