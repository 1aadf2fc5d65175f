/*
 * A MAUI content view that holds a parking total, a free count and a utilization value as bindable
 * properties, each defaulting to zero and binding two-way unless a binding says otherwise.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace com.ZF.ParkingApp.Mobile.UserControls
{
    public partial class ParkingCounter : ContentView
    {
        public ParkingCounter()
        {
            InitializeComponent();
        }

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

        /// <summary>
        /// The default is written as 0.0 so the stored default is a boxed double, because the
        /// getter's unboxing cast would throw on a boxed int.
        /// </summary>
        public static readonly BindableProperty UtilizationProperty =
            BindableProperty.Create("Utilization", typeof(double), typeof(View), 0.0, BindingMode.TwoWay);

        public double Utilization
        {
            get => (double)GetValue(UtilizationProperty);
            set => SetValue(UtilizationProperty, value);
        }
    }
}
