/*
 * A reusable view that carries a parking total, a free count and a utilization figure as bindable
 * properties, so pages can bind data into it.
 */
using System.Runtime.CompilerServices;

namespace com.ZF.ParkingApp.Mobile.UserControls;
public partial class TotalParkingPlace : ContentView
{
    /// <summary>
    /// Two-way by default, so a binding without an explicit mode also writes changes made in the
    /// control back to its source.
    /// </summary>
    public static readonly BindableProperty TotalAvailableProperty =
        BindableProperty.Create("TotalAvailable", typeof(int), typeof(View), 0, BindingMode.TwoWay);
    public int TotalAvailable
    {
        get => (int)GetValue(TotalAvailableProperty);
        set => SetValue(TotalAvailableProperty, value);
    }
    public static readonly BindableProperty FreeProperty =
        BindableProperty.Create("Free", typeof(int), typeof(View), 0, BindingMode.TwoWay);
    public int Free
    {
        get => (int)GetValue(FreeProperty);
        set => SetValue(FreeProperty, value);
    }
    public static readonly BindableProperty UtilizationProperty =
        BindableProperty.Create("Utilization", typeof(double), typeof(View), 0.0, BindingMode.TwoWay);
    public double Utilization
    {
        get => (double)GetValue(UtilizationProperty);
        set => SetValue(UtilizationProperty, value);
    }

    public TotalParkingPlace()
	{
		InitializeComponent();
    }


}
