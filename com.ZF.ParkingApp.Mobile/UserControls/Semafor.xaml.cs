/*
 * A content view with a bindable Color that defaults to green, which re-rounds its
 * SemaforBoxView's corners each time it is given a size.
 */
using Application = Microsoft.Maui.Controls.Application;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class Semafor : ContentView
{
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(View),
        defaultValue: Colors.Green);

    public Semafor()
    {
        InitializeComponent();
    }

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }


    protected override void OnSizeAllocated(double width, double height)
    {
        // With no box yet there are no corners to round, so the method stops here.
        if (SemaforBoxView is null)
        {
            return;
        }

        // Half the width as radius, e.g. width 40 gives radius 20, turns a square box into a
        // circle.
        SemaforBoxView.CornerRadius = new CornerRadius(width / 2);
        base.OnSizeAllocated(width, height);
    }
}
