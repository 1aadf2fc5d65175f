/*
 * Draws an hourly bar chart of parking utilization with a row of weekday selectors beneath it.
 * Assigning Statistic rebuilds the grid with one column per entry, each holding a free-space
 * label, a bar and an hour label, then scrolls to the current hour. Tapping a weekday sets
 * SelectedDayOfWeek first and then runs OnSelectedDayOfWeekChangedCommand, so the command already
 * sees the new day. Changing the day marks exactly one ChartDaySelector as selected.
 */
using com.ZF.ParkingApp.Mobile.Entities;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class ParkingAvailabilityChart : ContentView
{
    /// <summary>
    /// Defaults to -1, which matches no selector. The change callback runs only when a new value is
    /// actually assigned.
    /// </summary>
    public static readonly BindableProperty SelectedDayOfWeekProperty = BindableProperty.Create(nameof(SelectedDayOfWeek), typeof(int), typeof(View), -1, BindingMode.TwoWay, propertyChanged: OnSelectedDayOfWeekChanged);
    public static readonly BindableProperty OnSelectedDayOfWeekChangedCommandProperty = BindableProperty.Create(nameof(OnSelectedDayOfWeekChangedCommand), typeof(Command), typeof(View), null, BindingMode.TwoWay);

    /// <summary>
    /// Bar height in pixels for a scaled ratio of 1. This is a plain field, not a bindable
    /// property, so bindings cannot set it.
    /// </summary>
    public double MaxHeight = 130;
    public ParkingAvailabilityChart()
    {
        InitializeComponent();
    }

    public int SelectedDayOfWeek
    {
        get { return (int)GetValue(SelectedDayOfWeekProperty); }
        set { SetValue(SelectedDayOfWeekProperty, value); }
    }

    private static void OnSelectedDayOfWeekChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ParkingAvailabilityChart chart)
        {
            ChartDaySelector? labelToSelect = null;

            // Only the values 0 to 6 of DayOfWeek are accepted. Any other number, including -1 if
            // it is assigned explicitly, reaches the default branch and throws.
            if (newValue is not int dayNumberValue) return;
            switch (dayNumberValue)
            {
                case (int)DayOfWeek.Sunday:
                    labelToSelect = chart.SundayLabel;
                    break;
                case (int)DayOfWeek.Monday:
                    labelToSelect = chart.MondayLabel;
                    break;
                case (int)DayOfWeek.Tuesday:
                    labelToSelect = chart.TuesdayLabel;
                    break;
                case (int)DayOfWeek.Wednesday:
                    labelToSelect = chart.WednesdayLabel;
                    break;
                case (int)DayOfWeek.Thursday:
                    labelToSelect = chart.ThursdayLabel;
                    break;
                case (int)DayOfWeek.Friday:
                    labelToSelect = chart.FridayLabel;
                    break;
                case (int)DayOfWeek.Saturday:
                    labelToSelect = chart.SaturdayLabel;
                    break;
                default:
                    throw new Exception("If this application has lived to change calendar time, then hats off to it, but otherwise the code can only run here because of a moron developer. " +
                        "DayOfWeek: " + dayNumberValue);
            }

            // Selectors are compared by reference. Each selector in DayContainerGrid gets
            // IsSelected true only if it is the matched one, so the previous selection is cleared
            // in the same pass. Children that are not selectors are skipped.
            foreach (Microsoft.Maui.IView child in chart.DayContainerGrid.Children)
            {
                if (child is ChartDaySelector daySelector)
                    daySelector.IsSelected = (daySelector == labelToSelect);
            }
        }
    }

    public Command OnSelectedDayOfWeekChangedCommand
    {
        get { return (Command)GetValue(OnSelectedDayOfWeekChangedCommandProperty); }
        set { SetValue(OnSelectedDayOfWeekChangedCommandProperty, value); }
    }

    public IEnumerable<ParkingAreaStatistic> Statistic
    {
        get { return (IEnumerable<ParkingAreaStatistic>)GetValue(StatisticProperty); }
        set { SetValue(StatisticProperty, value); }
    }

    public static readonly BindableProperty StatisticProperty = BindableProperty.Create(nameof(Statistic), typeof(IEnumerable<ParkingAreaStatistic>), typeof(View), null, BindingMode.TwoWay, propertyChanged: OnStatisticChanged);

    /// <summary>
    /// Sets and plots chart labels according to the given values.
    /// </summary>
    /// <param name="bindable">ParkingAvailabilityChart</param>
    /// <param name="newValue">IEnumerable<ParkingAreaStatistic></param>
    private static async void OnStatisticChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // This is async void so it can await the scroll. An exception thrown after the await is
        // not returned to the property system.
        if (bindable is ParkingAvailabilityChart chart)
        {
            if (newValue is IEnumerable<ParkingAreaStatistic> statistics)
            {
                int barSize = 25; // In pixels

                var mostPopular = Colors.DarkRed;
                // If a resource key is missing or its value is not a Color, the colour ends up
                // null.
                Application.Current.Resources.TryGetValue("Secondary", out var secondaryResource);
                var chartFillColor = secondaryResource as Color;
                Application.Current.Resources.TryGetValue("Gray400", out var grayResource);
                var notAvailableFillColor = grayResource as Color;

                // Children are removed before the empty check, so an empty sequence leaves the
                // chart blank. Column definitions are only reset once there is data.
                chart.ContainerGrid.Children.Clear();

                if (!statistics.Any()) return; // No statistics to plot

                // Clear all columns of the grid
                chart.ContainerGrid.ColumnDefinitions.Clear();
                int hourColumn = 0;
                BoxView? currentHourBar = null;

                foreach (var s in statistics)
                {
                    // Compared with the device's local hour at the moment of plotting. The check
                    // is not refreshed later.
                    bool isCurrentHour = s.Hour == DateTime.Now.Hour;

                    chart.ContainerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = barSize });
                    double maxUtilRatioCorrection = 0.7923076923076923;
                    // double.MinValue marks an hour with no data, which gets a zero-height bar.
                    // Otherwise, with a ratio of 100 the scale is 100 × 0.7923076923076923 / 100 ≈
                    // 0.792, and with MaxHeight 130 the bar is 103 pixels tall. Math.Abs keeps a
                    // negative ratio from producing a negative height.
                    double height = s.MaxUtilizationRatio == double.MinValue ? 0 : Math.Abs(s.MaxUtilizationRatio * maxUtilRatioCorrection) / 100;
                    var valueBar = new BoxView
                    {
                        HeightRequest = chart.MaxHeight * height,
                        Color = s.MaxUtilizationRatio == double.MinValue ? notAvailableFillColor : isCurrentHour ? mostPopular : chartFillColor,
                        WidthRequest = 10,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Center,
                        CornerRadius = new CornerRadius(5),
                        Margin = new Thickness(0, 13),
                    };

                    // Remembered only so the chart knows whether any entry matched the current
                    // hour.
                    if (isCurrentHour)
                        currentHourBar = valueBar;

                    // Row 0 holds free spaces, row 1 holds the bar and row 2 holds the hour.
                    // Columns follow the order of the sequence, not the Hour value.
                    valueBar.SetValue(Grid.ColumnProperty, hourColumn);
                    valueBar.SetValue(Grid.RowProperty, 1);

                    var hourLabel = new Label
                    {
                        Text = s.Hour % 3 == 0 ? s.Hour.ToString() : "", // Every third hour label should shown
                        FontSize = 12,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = Colors.Black
                    };

                    hourLabel.SetValue(Grid.ColumnProperty, hourColumn);
                    hourLabel.SetValue(Grid.RowProperty, 2);

                    var freeSpacesLabel = new Label
                    {
                        Text = s.MaxUtilizationRatio == double.MinValue ? "NA" : s.MaxFreeSpaceCount.ToString(),
                        TextColor = isCurrentHour ? Colors.Black : notAvailableFillColor,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        FontSize = 12,
                    };

                    freeSpacesLabel.SetValue(Grid.ColumnProperty, hourColumn);
                    freeSpacesLabel.SetValue(Grid.RowProperty, 0);

                    chart.ContainerGrid.Children.Add(freeSpacesLabel);
                    chart.ContainerGrid.Children.Add(valueBar);
                    chart.ContainerGrid.Children.Add(hourLabel);

                    hourColumn++;
                }

                // The scroll offset is the hour times the bar width, so hour 14 scrolls to 350
                // pixels. This lines up with the bar only when column index equals hour.
                if (currentHourBar is not null)
                    await chart.Scroller.ScrollToAsync(Math.Abs(DateTime.Now.Hour * barSize), 0, true);
            }
        }
    }

    /// <summary>
    /// Each day handler forwards its DayOfWeek number to OnDayOfWeekChanged.
    /// </summary>
    private void WednesdayLabel_Clicked()
    {
        OnDayOfWeekChanged((int)DayOfWeek.Wednesday);
    }

    private void TuesdayLabel_Clicked()
    {
        OnDayOfWeekChanged((int)DayOfWeek.Tuesday);
    }

    private void MondayLabel_Clicked()
    {
        OnDayOfWeekChanged((int)DayOfWeek.Monday);
    }

    private void ThursdayLabel_Clicked()
    {
        OnDayOfWeekChanged((int)DayOfWeek.Thursday);
    }

    private void FridayLabel_Clicked()
    {
        OnDayOfWeekChanged((int)DayOfWeek.Friday);
    }

    private void SaturdayLabel_Clicked()
    {
        OnDayOfWeekChanged((int)DayOfWeek.Saturday);
    }

    private void SundayLabel_Clicked()
    {
        OnDayOfWeekChanged((int)DayOfWeek.Sunday);
    }

    private void OnDayOfWeekChanged(int day)
    {
        // The property is set before the command runs, so the selection callback has already
        // updated the selectors. The command executes only when it is non-null and CanExecute
        // returns true.
        SelectedDayOfWeek = day;
        if (OnSelectedDayOfWeekChangedCommand?.CanExecute(null) ?? false)
            OnSelectedDayOfWeekChangedCommand.Execute(null);
    }

    public int CurrentFreeSpace
    {
        get { return (int)GetValue(CurrentFreeSpaceProperty); }
        set { SetValue(CurrentFreeSpaceProperty, value); }
    }
    public static readonly BindableProperty CurrentFreeSpaceProperty = BindableProperty.Create(nameof(CurrentFreeSpace), typeof(int), typeof(View), 0, BindingMode.TwoWay);
}
