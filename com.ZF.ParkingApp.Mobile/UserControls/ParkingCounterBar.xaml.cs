/*
 * Draws a horizontal fill bar whose inner box width follows the Utilization percentage of the
 * outer box's current width. Four bindable numeric properties share one change callback, and the
 * outer box's SizeChanged event also triggers a redraw, so the fill is recomputed both when bound
 * values change and when layout resizes the control.
 */
namespace com.ZF.ParkingApp.Mobile.UserControls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ParkingCounterBar
{
    /// <summary>
    /// All four properties route changes to OnNumberValuesChanged, but RedrawBar reads only
    /// Utilization, so changing the others recomputes the same width.
    /// </summary>
    public static readonly BindableProperty TotalAvailableProperty =
        BindableProperty.Create(nameof(TotalAvailable), typeof(int), typeof(View), 0,
                                BindingMode.OneWay, null, OnNumberValuesChanged);

    public int TotalAvailable
    {
        get => (int)GetValue(TotalAvailableProperty); set => SetValue(TotalAvailableProperty, value);
    }

    public static readonly BindableProperty FreeProperty =
        BindableProperty.Create(nameof(Free), typeof(int), typeof(View), 0,
                                BindingMode.OneWay, null, OnNumberValuesChanged);

    public int Free
    {
        get => (int)GetValue(FreeProperty);
        set => SetValue(FreeProperty, value);
    }

    public static readonly BindableProperty
        UtilizationProperty = BindableProperty.Create(nameof(Utilization), typeof(double), typeof(View), 0.0,
                                                      BindingMode.OneWay, null, OnNumberValuesChanged);

    public double Utilization
    {
        get => (double)GetValue(UtilizationProperty);
        set => SetValue(UtilizationProperty, value);
    }

    public static readonly BindableProperty FreeSpacePercentageProperty =
        BindableProperty.Create(nameof(FreeSpacePercentage), typeof(double), typeof(View), 0.0,
                                BindingMode.OneWay, null, OnNumberValuesChanged);

    public double FreeSpacePercentage
    {
        get => (double)GetValue(FreeSpacePercentageProperty);
        set => SetValue(FreeSpacePercentageProperty, value);
    }

    public ParkingCounterBar()
    {
        InitializeComponent();
        // The fill width is derived from the outer box's measured width, so it must be redrawn
        // whenever that width changes.
        OuterBoxView.SizeChanged += OuterBoxView_SizeChanged;
    }

    private void OuterBoxView_SizeChanged(object? sender, EventArgs e)
        => RedrawBar();

    private void RedrawBar()
    {
        // A width below 1, as before the first layout pass, gives no usable base, so the redraw is
        // skipped until SizeChanged fires.
        if (OuterBoxView.Width < 1)
            return;
        var totalWidth  = OuterBoxView.Width;
        // Utilization is a percentage; for example, an outer width of 300 and Utilization 40 give
        // 300 * 0.4 = 120.
        var utilization = Utilization / 100;
        var width       = totalWidth * utilization;

        // The width assignment is queued on the control's dispatcher rather than applied inline.
        Dispatcher.Dispatch(() => InnerBoxView.WidthRequest = width);
    }

    private static void OnNumberValuesChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The callback is static, so the control instance is recovered from the bindable argument.
        if (bindable is ParkingCounterBar c)
            c.RedrawBar();
    }
}
