/*
 * Draws a circle from a BoxView by keeping width and height equal to Diameter and the corner
 * radius at half of it. These sizes are re-applied whenever Diameter changes.
 */
using Microsoft.Maui.Controls;
namespace com.ZF.ParkingApp.Mobile.UserControls;

public class CircleBoxView : BoxView
{
    public static readonly BindableProperty DiameterProperty =
        BindableProperty.Create(nameof(Diameter), typeof(double), typeof(View), 20.0, propertyChanged: OnDiameterChanged);

    public double Diameter
    {
        get => (double)GetValue(DiameterProperty);
        set => SetValue(DiameterProperty, value);
    }

    public CircleBoxView()
    {
        // The change callback does not run for the default value, so the 20 default is applied
        // here: 20 by 20 with corner radius 10.
        SetDiameter((double)DiameterProperty.DefaultValue);
    }

    void SetDiameter(double diameter)
    {
        HeightRequest = diameter;
        WidthRequest = diameter;
        CornerRadius = diameter / 2;
    }

    static void OnDiameterChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CircleBoxView circleBoxView && newValue is double diameter)
        {
            circleBoxView.SetDiameter(diameter);
        }
    }
}
